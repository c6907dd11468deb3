using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Analytical.WS7890.Client;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
  /// <summary>
  /// Link panel that raises events for the hosting EMF screen, and opens the add, options and print
  /// windows itself.
  /// </summary>
  public class UserDefinedEMFLink : UserControl
  {
    private string m_CurrentEMFValues = string.Empty;
    private bool m_HasOwnership = true;
    private AddUserDefEMFUI m_userUI;
    private Dictionary<int, _EMF_MetaData> m_MetaData;
    private List<UserAction> m_UserActionList;
    private GC_Configuration m_config;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.LinkLabel AddEMF_Lable;
    private System.Windows.Forms.LinkLabel HideEMF_Label;
    private System.Windows.Forms.LinkLabel ShowAllEMF_Label;
    private System.Windows.Forms.LinkLabel OptionsLinkLabel;
    private System.Windows.Forms.LinkLabel printLabel;
    private System.Windows.Forms.FlowLayoutPanel flp;

    /// <summary>
    /// Constructor for EMFLink control.  This control contains an AddEMF, Optioins, 
    /// Show and Hide labels used to select the correct EMF dialogs.
    /// </summary>
    public UserDefinedEMFLink()
    {
      InitializeComponent();
      // Actions build up for the life of the control and are never cleared, so every report
      // includes all of them.
      m_UserActionList = new List<UserAction>();
    }

    void AddEMF_Lable_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Each click creates a new modeless window owned by this control, and its add requests are
      // relayed to AddUserDefinedEMF. m_config is null until SetConfigSettings has been called.
      m_userUI = new AddUserDefEMFUI();
      m_userUI.SetupUI(m_config);
      m_userUI.AddUserDefinedEMF += new AddUserDefinedEMFDelg(HandleAddUserDefinedEMF);
      m_userUI.Show(this);
    }



    void HandleAddUserDefinedEMF(string NameArg, EMF_PRIMARY_COUNTER_TYPE primaryEMFArg)
    {
      // With no subscriber, the add request is dropped.
      if (AddUserDefinedEMF != null)
        AddUserDefinedEMF.Invoke(NameArg, primaryEMFArg);
    }

    /// <summary>
    /// Event triggered when user selects Add EMF label on main EMF dialog
    /// </summary>
    public event AddUserDefinedEMFDelg AddUserDefinedEMF;

    /// <summary>
    /// Event triggered when user selects Hide EMF label on main EMF dialog
    /// </summary>
    public event RequestHideSelectedEMFs RequestHideSelectedEMFs;

    /// <summary>
    /// Event triggered when user selects Show All label on main EMF dialog 
    /// </summary>
    public event RequestShowAllEMFs RequestShowAllEMFs;

    /// <summary>
    /// Property to set user EMF values  defined on the current GC
    /// </summary>
    public string EMFValues
    {
      // Write-only; it is kept only to be passed to the printed report.
      set { m_CurrentEMFValues = value; }
    }

    /// <summary>
    /// Property for GC IP address
    /// </summary>
    public string IpAddress
    {
      get;
      set;
    }

    /// <summary>
    /// Property for GC instrument type
    /// </summary>
    public string InstrumentType
    {
      get;
      set;
    }

    /// <summary>
    /// Property for GC instrument serial number
    /// </summary>
    public string InstrumentSerialNumber
    {
      get;
      set;
    }

    /// <summary>
    /// Property to set EMF Metedata for the selected GC.
    /// </summary>
    public Dictionary<int, _EMF_MetaData> MetaData
    {
      get
      {
        return this.m_MetaData;
      }
      set
      {
        this.m_MetaData = value;
      }
    }

    /// <summary>
    /// Property to set ownership of the control for the current user/GC.  If HasOnwership is false, the 
    /// control is in a read-only state.
    /// </summary>
    public bool HasOwnership
    {
      get
      {
        return this.m_HasOwnership;
      }
      set
      {
        this.m_HasOwnership = value;
        // This setter only ever disables the Add link; setting true leaves its Enabled state as it
        // was.
        if (!this.m_HasOwnership)
          this.AddEMF_Lable.Enabled = false;
      }
    }

    /// <summary>
    /// Method to set latest EMF/AMF action performed by the user on the selected instrument
    /// </summary>
    /// <param name="action"></param>
    public void AddUserAction(UserAction action)
    {
      if (m_UserActionList != null)
        m_UserActionList.Add(action);
    }

    void HideEMF_Label_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (RequestHideSelectedEMFs != null)
        RequestHideSelectedEMFs();
    }

    void ShowAllEMF_Label_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (RequestShowAllEMFs != null)
        RequestShowAllEMFs();
    }

    private void OptionsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      OptionsScreen optionsScreen = new OptionsScreen();
      optionsScreen.ShowDialog();
      optionsScreen.Dispose();
    }
    private void printLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      EMFReport _EMFReport = new EMFReport();
      _EMFReport.MetaData = this.MetaData;
      // The values string is empty until EMFValues is set, and MetaData is null until the property
      // is set.
      _EMFReport.PrintEMFReport(IpAddress, InstrumentType, InstrumentSerialNumber, m_CurrentEMFValues, m_UserActionList);
    }
    internal void SetConfigSettings(Agilent.Analytical.WS7890.Client.GC_Configuration GCConfiguration)
    {
      m_config = GCConfiguration;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Labels flow in the order they are added to flp, so Print shows before Options whatever the
    /// field order.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDefinedEMFLink));
      this.AddEMF_Lable = new System.Windows.Forms.LinkLabel();
      this.HideEMF_Label = new System.Windows.Forms.LinkLabel();
      this.ShowAllEMF_Label = new System.Windows.Forms.LinkLabel();
      this.OptionsLinkLabel = new System.Windows.Forms.LinkLabel();
      this.printLabel = new System.Windows.Forms.LinkLabel();
      this.flp = new System.Windows.Forms.FlowLayoutPanel();
      this.flp.SuspendLayout();
      this.SuspendLayout();
      // 
      // AddEMF_Lable
      // 
      resources.ApplyResources(this.AddEMF_Lable, "AddEMF_Lable");
      this.AddEMF_Lable.Name = "AddEMF_Lable";
      this.AddEMF_Lable.TabStop = true;
      this.AddEMF_Lable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AddEMF_Lable_LinkClicked);
      // 
      // HideEMF_Label
      // 
      resources.ApplyResources(this.HideEMF_Label, "HideEMF_Label");
      this.HideEMF_Label.Name = "HideEMF_Label";
      this.HideEMF_Label.TabStop = true;
      this.HideEMF_Label.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HideEMF_Label_LinkClicked);
      // 
      // ShowAllEMF_Label
      // 
      resources.ApplyResources(this.ShowAllEMF_Label, "ShowAllEMF_Label");
      this.ShowAllEMF_Label.Name = "ShowAllEMF_Label";
      this.ShowAllEMF_Label.TabStop = true;
      this.ShowAllEMF_Label.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ShowAllEMF_Label_LinkClicked);
      // 
      // OptionsLinkLabel
      // 
      resources.ApplyResources(this.OptionsLinkLabel, "OptionsLinkLabel");
      this.OptionsLinkLabel.Name = "OptionsLinkLabel";
      this.OptionsLinkLabel.TabStop = true;
      this.OptionsLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OptionsLinkLabel_LinkClicked);
      // 
      // printLabel
      // 
      resources.ApplyResources(this.printLabel, "printLabel");
      this.printLabel.Name = "printLabel";
      this.printLabel.TabStop = true;
      this.printLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.printLabel_LinkClicked);
      // 
      // flp
      // 
      this.flp.Controls.Add(this.AddEMF_Lable);
      this.flp.Controls.Add(this.HideEMF_Label);
      this.flp.Controls.Add(this.ShowAllEMF_Label);
      this.flp.Controls.Add(this.printLabel);
      this.flp.Controls.Add(this.OptionsLinkLabel);
      resources.ApplyResources(this.flp, "flp");
      this.flp.Name = "flp";
      // 
      // UserDefinedEMFLink
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.flp);
      this.Name = "UserDefinedEMFLink";
      this.flp.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
