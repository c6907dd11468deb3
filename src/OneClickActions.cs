/*
 * Builds a strip of clickable image tiles, one for each reset action the connected GC can take,
 * and turns clicks on them into RequestResetAction events. The constructor reads the GC and
 * headspace configuration once and adds a tile only for hardware it finds present. The custom tile
 * is always added first and is the only one with a right-click Settings menu. Each tile's Name is
 * the key that PerformAction switches on, so the names set in the constructor and the case labels
 * must match exactly. Preset tiles ask the user to confirm before raising the event, while the
 * custom tile reads its list from saved settings and raises it without asking.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Agilent.Analytical.WS7890.Client;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{   
    public class OneClickActions : UserControl
    {
        /// <summary>
        /// Taken from the connection configuration in the constructor and read there to decide
        /// which inlet and column tiles exist; the ConnectionConfiguration setter does not update
        /// it.
        /// </summary>
        GC_Configuration m_gcConfiguration;
        /// <summary>
        /// Headspace presence is read from this during construction; replacing it later through
        /// ConnectionConfiguration changes the stored reference but does not add or remove tiles.
        /// </summary>
        GCConnectionConfiguration m_GCConnectionConfiguration;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Handed to the CustomEMFSelect dialog each time the Settings menu is clicked, so a list
        /// set through EMFList reaches the next dialog opened.
        /// </summary>
        List<_EMF_ID_Type> m_list;

        private IContainer components;
       
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // True when called through Dispose(); the container and its components are released
            // only on that path, and base.Dispose runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OneClickActions));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // OneClickActions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "OneClickActions";
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// ConnectionConfig must be non-null and its GCConfiguration must have at least two
        /// Fixed.Inlet entries and a Variable.Column array, or construction throws. Tiles are added
        /// in this order: custom, front inlet, back inlet, installed columns by index, front
        /// headspace pair, back headspace pair, and the flow panel lays them out in that order.
        /// </summary>
        public OneClickActions(GCConnectionConfiguration ConnectionConfig, List<_EMF_ID_Type> EMFList)
        {
            this.m_gcConfiguration = ConnectionConfig.GCConfiguration;
            this.m_GCConnectionConfiguration = ConnectionConfig;
            this.m_list = EMFList;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OneClickActions));
            
            // Creates flowLayoutPanel1, so it must run before any tile is added to the panel
            // below.
            InitializeComponent();

            //add right click Settings menu.
            PictureBox customButton = new PictureBox();
            customButton.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            customButton.Image = ((Image)(EMFUtility.custom));
            customButton.Name = "Custom";
            // Every tile uses the same 100 by 50 size with Zoom, so each image is scaled to fit
            // without distortion.
            customButton.Size = new System.Drawing.Size(100, 50);
            customButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            customButton.TabIndex = 0;
            // With TabStop off the tiles cannot be reached by keyboard; a mouse click is the only
            // way to trigger them.
            customButton.TabStop = false;
            // All tiles share PerformAction, which tells them apart by the Name set just above.
            customButton.Click += new EventHandler(this.PerformAction);

            ToolTip tip = new ToolTip();
            tip.SetToolTip(customButton, EMFUtility.OneClickActions_CustomToolTip);

            // Right-clicking the custom tile opens this single-item menu, whose Settings entry
            // opens the dialog that edits the custom list.
            MenuItem item = new MenuItem(EMFNameSpace.EMFUtility.Settings);
            item.Click += new EventHandler(menu_Click);

            customButton.ContextMenu = new ContextMenu(new MenuItem[] { item });

            this.flowLayoutPanel1.Controls.Add(customButton);

            // Slot 0 of Inlet gets the front-inlet tile and slot 1 the back-inlet tile; a null
            // slot means no tile for that inlet.
            if (m_gcConfiguration.Fixed.Inlet[0] != null)
            {
                PictureBox inlet1 = new PictureBox();
                inlet1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                inlet1.Image = ((Image)(EMFUtility.frontInlet));
                inlet1.Name = "frontInlet";
                inlet1.Size = new System.Drawing.Size(100, 50);
                inlet1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                inlet1.TabIndex = 0;
                inlet1.TabStop = false;
                inlet1.Click += new EventHandler(this.PerformAction);

                ToolTip tip2 = new ToolTip();
                tip2.SetToolTip(inlet1, EMFUtility.OneClickActions_FrontInlet_Tooltip);

                this.flowLayoutPanel1.Controls.Add(inlet1);
            }

            if (m_gcConfiguration.Fixed.Inlet[1] != null)
            {
                PictureBox inlet2 = new PictureBox();
                inlet2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                inlet2.Image = ((Image)(EMFUtility.backInlet));
                inlet2.Name = "backInlet";
                inlet2.Size = new System.Drawing.Size(100, 50);
                inlet2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                inlet2.TabIndex = 0;
                inlet2.TabStop = false;
                inlet2.Click += new EventHandler(this.PerformAction);

                ToolTip tip3 = new ToolTip();
                tip3.SetToolTip(inlet2, EMFUtility.OneClickActions_BackInlet_ToolTip);

                this.flowLayoutPanel1.Controls.Add(inlet2);
            }

            //see if a column is installed before doing this..
            for (int i = 0; i < m_gcConfiguration.Variable.Column.Length; i++)
            {
                //if a column is installed.
                if( m_gcConfiguration.Variable.Column[i].InletConnection !=  PneumaticConnectionEnum.UNKNOWN
                    && m_gcConfiguration.Variable.Column[i].InletConnection  != PneumaticConnectionEnum.NOTINSTALLED)
                {
                    // A column counts as installed when its InletConnection is neither UNKNOWN nor
                    // NOTINSTALLED; only those columns get a tile.
                    PictureBox col = new PictureBox();
                    col.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    col.Image = ((Image)(EMFUtility.column));
                    // Zero-based, so index 0 gives "Column0"; PerformAction has cases for Column0
                    // through Column5 only, so a tile named for any higher index does nothing when
                    // clicked.
                    col.Name = "Column" + i;
                    col.Size = new System.Drawing.Size(100, 50);
                    col.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                    col.TabIndex = 0;
                    col.TabStop = false;
                    col.Click += new EventHandler(this.PerformAction);

                    ToolTip tip4 = new ToolTip();
                    // The tooltip shows the one-based number, so the tile named Column0 reads as
                    // column 1.
                    tip4.SetToolTip(col, String.Format(EMFUtility.OneClickActions_columns_toolTip, i + 1));

                    this.flowLayoutPanel1.Controls.Add(col);
                }
            }

            // A null Headspace skips both headspace sides; each side also needs a non-null entry
            // with Present set to true.
            if (m_GCConnectionConfiguration.Headspace != null)
            {
                if (m_GCConnectionConfiguration.Headspace.Front != null && m_GCConnectionConfiguration.Headspace.Front.Present == true)
                {

                    PictureBox frontHS = new PictureBox();
                    frontHS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    frontHS.Image = ((Image)(EMFUtility.Front_HeadSpace));
                    frontHS.Name = "frontHS";
                    frontHS.Size = new System.Drawing.Size(100, 50);
                    frontHS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                    frontHS.TabIndex = 0;
                    frontHS.TabStop = false;
                    frontHS.Click += new EventHandler(this.PerformAction);

                    ToolTip tip5 = new ToolTip();
                    tip5.SetToolTip(frontHS, EMFUtility.OneClickActions_FrontHS_ToolTip);

                    this.flowLayoutPanel1.Controls.Add(frontHS);

                    // Each present headspace side gets two tiles, this one standard and this one
                    // advanced; the advanced action's list adds Headspace_Fill to the three
                    // pressure entries.
                    PictureBox frontHSAdv = new PictureBox();
                    frontHSAdv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    frontHSAdv.Image = ((Image)(EMFUtility.Front_Adv_HeadSpace));
                    frontHSAdv.Name = "frontHSAdv";
                    frontHSAdv.Size = new System.Drawing.Size(100, 50);
                    frontHSAdv.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                    frontHSAdv.TabIndex = 0;
                    frontHSAdv.TabStop = false;
                    frontHSAdv.Click += new EventHandler(this.PerformAction);

                    ToolTip tip6 = new ToolTip();
                    tip6.SetToolTip(frontHSAdv, EMFUtility.OneClickActions_FrontHS_ToolTip_Advance);

                    this.flowLayoutPanel1.Controls.Add(frontHSAdv);
                }

                if (m_GCConnectionConfiguration.Headspace.Back != null && m_GCConnectionConfiguration.Headspace.Back.Present == true)
                {
                    // Same pair as the front side, with the back images, names and tooltips.
                    PictureBox backHS = new PictureBox();
                    backHS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    backHS.Image = ((Image)(EMFUtility.Back_HeadSpace));
                    backHS.Name = "backHS";
                    backHS.Size = new System.Drawing.Size(100, 50);
                    backHS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                    backHS.TabIndex = 0;
                    backHS.TabStop = false;
                    backHS.Click += new EventHandler(this.PerformAction);

                    ToolTip tip7 = new ToolTip();
                    tip7.SetToolTip(backHS, EMFUtility.OneClickActions_BackHS_ToolTip);

                    this.flowLayoutPanel1.Controls.Add(backHS);

                    PictureBox backHSAdv = new PictureBox();
                    backHSAdv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    backHSAdv.Image = ((Image)(EMFUtility.Back_Adv_HeadSpace));
                    backHSAdv.Name = "backHSAdv";
                    backHSAdv.Size = new System.Drawing.Size(100, 50);
                    backHSAdv.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                    backHSAdv.TabIndex = 0;
                    backHSAdv.TabStop = false;
                    backHSAdv.Click += new EventHandler(this.PerformAction);

                    ToolTip tip8 = new ToolTip();
                    tip8.SetToolTip(backHSAdv, EMFUtility.OneClickActions_BackHS_ToolTip_Advance);

                    this.flowLayoutPanel1.Controls.Add(backHSAdv);
                }
            }
        }
        /// <summary>
        /// Opens the dialog with Show, which returns at once, so this handler neither waits for the
        /// dialog nor reads anything back from it.
        /// </summary>
        private void menu_Click(Object sender, EventArgs e)
        {
            CustomEMFSelect select = new CustomEMFSelect(m_list);
            select.Show();            
        }

        /// <summary>
        /// The sender must be a PictureBox or the cast throws. A Name with no matching case does
        /// nothing. In every preset case, if nothing is subscribed to RequestResetAction no dialog
        /// appears; otherwise the event is raised only when the user presses OK, and Cancel or
        /// closing the box drops the request.
        /// </summary>
        private void PerformAction(Object sender, EventArgs e)
        {
            switch (((PictureBox)sender).Name)
            {
                case "frontInlet":
                    if (RequestResetAction != null)
                    {
                        // The confirmation text is a format string filled with the display name of
                        // the component being reset.
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation, EMFNameSpace.EMFNames.Front_inlet),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);                        
                        if (result == DialogResult.OK)
                        {
                            // Single-device resets pass a null list; the device enum alone
                            // identifies what to reset.
                            RequestResetAction(Device_Enum.Front_Inlet, null);
                        }
                    }
                     break;
                case "backInlet":
                    if (RequestResetAction != null)
                    {
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation, EMFNameSpace.EMFNames.Back_inlet),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);                       
                        if (result == DialogResult.OK)
                        {
                             RequestResetAction(Device_Enum.Back_Inlet, null);
                        }
                    }
                    break;

                    // get the device ids for the columns 1 thru 6.
                case "Column0":
                    // Tile names are zero-based while the device enum is one-based, so Column0
                    // maps to Device_Enum.Column1 and Column5 to Column6.
                    if (RequestResetAction != null)
                    {
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation, EMFNameSpace.EMFNames.Column_1),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                             RequestResetAction(Device_Enum.Column1, null);
                        }
                    }
                    break;
                case "Column1":
                    if (RequestResetAction != null)
                    {
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation, EMFNameSpace.EMFNames.Column_2),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                            RequestResetAction(Device_Enum.Column2, null);
                        }
                    }
                    break;
                case "Column2":
                    if (RequestResetAction != null)
                    {
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation, EMFNameSpace.EMFNames.Column_3),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                            RequestResetAction(Device_Enum.Column3, null);
                        }
                    }
                    break;
                case "Column3":
                    if (RequestResetAction != null)
                    {
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation, EMFNameSpace.EMFNames.Column_4),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                            RequestResetAction(Device_Enum.Column4, null);
                        }
                    }
                    break;
                case "Column4":
                    if (RequestResetAction != null)
                    {
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation, EMFNameSpace.EMFNames.Column_5),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                            RequestResetAction(Device_Enum.Column5, null);
                        }
                    }
                    break;
                case "Column5":
                    if (RequestResetAction != null)
                    {
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation, EMFNameSpace.EMFNames.Column_6),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                            RequestResetAction(Device_Enum.Column6, null);
                        }
                    }
                    break;

                case "frontHS":
                    // The list is built before the subscriber check, each entry pairing the front
                    // inlet's numeric device id, written as a string, with one headspace EMF id in
                    // the order head, loop, vent pressure.
                    List<_EMF_ID_Type> lst = new List<_EMF_ID_Type>();
                    _EMF_ID_Type id = new _EMF_ID_Type();
                    // Both ids are stored as the decimal text of the enum's integer value, not as
                    // the enum name.
                    id.Device_ID = ((int)Device_Enum.Front_Inlet).ToString();
                    id.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Head_Pressure).ToString();

                    _EMF_ID_Type id1 = new _EMF_ID_Type();
                    id1.Device_ID = ((int)Device_Enum.Front_Inlet).ToString();
                    id1.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Loop_Pressure).ToString();

                    _EMF_ID_Type id2 = new _EMF_ID_Type();
                    id2.Device_ID = ((int)Device_Enum.Front_Inlet).ToString();
                    id2.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Vent_Pressure).ToString();

                    lst.Add(id);
                    lst.Add(id1);
                    lst.Add(id2);

                    if (RequestResetAction != null)
                    {
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation, EMFNameSpace.EMFNames.FrontHeadspace),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                             // For headspace actions the list carries the device and EMF ids of
                             // each item to reset.
                             RequestResetAction(Device_Enum.Column6, lst);
                        }
                    }
                    break;
                case "frontHSAdv":
                    // The same three pressure entries as the standard front action, with
                    // Headspace_Fill appended as a fourth.
                    List<_EMF_ID_Type> lst1 = new List<_EMF_ID_Type>();
                    _EMF_ID_Type id3 = new _EMF_ID_Type();
                    id3.Device_ID = ((int)Device_Enum.Front_Inlet).ToString();
                    id3.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Head_Pressure).ToString();

                    _EMF_ID_Type id4 = new _EMF_ID_Type();
                    id4.Device_ID = ((int)Device_Enum.Front_Inlet).ToString();
                    id4.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Loop_Pressure).ToString();

                    _EMF_ID_Type id5 = new _EMF_ID_Type();
                    id5.Device_ID = ((int)Device_Enum.Front_Inlet).ToString();
                    id5.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Vent_Pressure).ToString();

                    _EMF_ID_Type id6 = new _EMF_ID_Type();
                    id6.Device_ID = ((int)Device_Enum.Front_Inlet).ToString();
                    id6.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Fill).ToString();

                    lst1.Add(id3);
                    lst1.Add(id4);
                    lst1.Add(id5);
                    lst1.Add(id6);

                    if (RequestResetAction != null)
                    {
                        // The advanced actions use a separate confirmation text from the standard
                        // ones.
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation_advanced, EMFNameSpace.EMFNames.FrontHeadspace),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                             RequestResetAction(Device_Enum.Column6, lst1);
                        }
                    }
                    break;
                case "backHS":
                    // Mirrors the front standard case, with every entry's Device_ID set to the
                    // back inlet instead.
                    List<_EMF_ID_Type> lst2 = new List<_EMF_ID_Type>();
                    _EMF_ID_Type id7 = new _EMF_ID_Type();
                    id7.Device_ID = ((int)Device_Enum.Back_Inlet).ToString();
                    id7.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Head_Pressure).ToString();

                    _EMF_ID_Type id8 = new _EMF_ID_Type();
                    id8.Device_ID = ((int)Device_Enum.Back_Inlet).ToString();
                    id8.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Loop_Pressure).ToString();

                    _EMF_ID_Type id9 = new _EMF_ID_Type();
                    id9.Device_ID = ((int)Device_Enum.Back_Inlet).ToString();
                    id9.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Vent_Pressure).ToString();

                    lst2.Add(id7);
                    lst2.Add(id8);
                    lst2.Add(id9);

                    if (RequestResetAction != null)
                    {
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation, EMFNameSpace.EMFNames.BackHeadspace),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                            RequestResetAction(Device_Enum.Column6, lst2);
                        }
                    }
                    break;
                case "backHSAdv":
                    // Mirrors the front advanced case, with every entry's Device_ID set to the
                    // back inlet.
                    List<_EMF_ID_Type> lst3 = new List<_EMF_ID_Type>();
                    _EMF_ID_Type id10 = new _EMF_ID_Type();
                    id10.Device_ID = ((int)Device_Enum.Back_Inlet).ToString();
                    id10.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Head_Pressure).ToString();

                    _EMF_ID_Type id11 = new _EMF_ID_Type();
                    id11.Device_ID = ((int)Device_Enum.Back_Inlet).ToString();
                    id11.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Loop_Pressure).ToString();

                    _EMF_ID_Type id12 = new _EMF_ID_Type();
                    id12.Device_ID = ((int)Device_Enum.Back_Inlet).ToString();
                    id12.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Vent_Pressure).ToString();

                    _EMF_ID_Type id13 = new _EMF_ID_Type();
                    id13.Device_ID = ((int)Device_Enum.Back_Inlet).ToString();
                    id13.EMF_ID = ((int)OneClickAction_EMF_ID.Headspace_Fill).ToString();

                    lst3.Add(id10);
                    lst3.Add(id11);
                    lst3.Add(id12);
                    lst3.Add(id13);

                    if (RequestResetAction != null)
                    {
                        DialogResult result = MessageBox.Show(String.Format(EMFUtility.OneClickActions_UserConfirmation_advanced, EMFNameSpace.EMFNames.BackHeadspace),
                        EMFUtility.OneClickActions_UserConfirmation_Caption,
                        MessageBoxButtons.OKCancel);
                        if (result == DialogResult.OK)
                        {
                            RequestResetAction(Device_Enum.Column6, lst3);
                        }
                    }
                    break;

                case "Custom":                    
                    // Reloads the stored settings first, so a list saved by the settings dialog
                    // after this control read it is the one used.
                    EMFUISettings.ReloadValues();
                    // The custom list is stored as XML text in the settings and is deserialized on
                    // every click.
                    List<_EMF_ID_Type> lst4 = Agilent.Analytical.GC7890.Utility.GetFromXml<List<_EMF_ID_Type>>(EMFUISettings.CustomAction_EMFList);
                    // No confirmation is asked here; when the list comes back null or nothing is
                    // subscribed, the click does nothing.
                    if (lst4 != null && RequestResetAction != null)
                    {
                        // Device_Enum.Nothing is sent with the list, so only the list says what to
                        // reset.
                        RequestResetAction(Device_Enum.Nothing, lst4);
                    }
                    break ;
            }
        }

        #region props
        /// <summary>
        /// Replacing the list does not change any tile; it only affects the list handed to the next
        /// Settings dialog.
        /// </summary>
        public List<_EMF_ID_Type> EMFList
        {
            set
            {
                this.m_list = value;
            }
            get
            {
                return this.m_list;
            }
        }
        /// <summary>
        /// Setting this does not rebuild the tiles or update the stored GC configuration; tiles
        /// always reflect the configuration given to the constructor.
        /// </summary>
        public GCConnectionConfiguration ConnectionConfiguration
        {
            set
            {
                this.m_GCConnectionConfiguration = value;
            }
            get
            {
                return this.m_GCConnectionConfiguration;
            }
        }

        /// <summary>
        /// Raised on the UI thread inside the click handler, so subscribers run before the click
        /// returns.
        /// </summary>
        public event OneClickResetActionRequest RequestResetAction;
        #endregion
    }
}
