/*
 * Shows a gas chromatograph's EMF entries in a tab control, with one tab per device or a single
 * shared tab, and lets the user act on them. EMF status XML comes in through setupUIComponents for
 * the first build and through setEMFxml for later updates. Both are marshalled to the UI thread,
 * parsed into EMFWrapper objects joined with metadata, and shown as EMFDisplay controls in
 * per-device EMFComponentPanel flow panels. The dictionaries link wrappers to displays, devices to
 * panels, and panels to tabs, and updates, removals and tab colouring all go through them. User
 * actions on a display are raised as events to the host, which then gets a request to refresh the
 * EMF list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows;

using Agilent.Analytical.WS7890.Client;
using Agilent.Analytical.Utilities.ExtensionMethods.String;
using Agilent.Analytical.GC7890.GCLists;
using Agilent.RapidControl;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// WinForms control that owns the EMF tab UI. It shows a placeholder label until an online
    /// status arrives, and it forwards user actions as the public events declared further down.
    /// </summary>
    public class EMFTabDisplayFormat : UserControl, EMFUIInterface, IRCIFBase
    {
        #region static variables
        /// <summary>
        /// Shared by every instance and enabled at all levels, so scope traces, errors, warnings
        /// and verbose discovery messages are all emitted.
        /// </summary>
        private static TraceSource tsEMF = new TraceSource("EMF7890", SourceLevels.All);
        #endregion

        #region class members
        /// <summary>
        /// The following dictionaries covers all displays present on the GUI.
        /// They contain any reference to objects on the GUI that needs to be 
        /// updated when a new EMF xml arrives, or when we get a modified EMF list
        /// from the driver.
        /// </summary>
        Dictionary<EMFWrapper, UserControl> m_EMFControlDict;
        /// <summary>
        /// Maps each device to the flow panel that holds its displays. In single-tab mode every
        /// device maps to the same panel instance.
        /// </summary>
        Dictionary<Device_Enum, EMFComponentPanel> m_EMFComponentDict;
        /// <summary>
        /// Keyed by panel, so in single-tab mode it holds one entry for the single shared tab.
        /// </summary>
        Dictionary<EMFComponentPanel, TabPage> m_TabPageDict;
        /// <summary>
        /// These keep track of which all EMFs should be refreshed in a given call.
        /// </summary>
        Dictionary<EMFWrapper, bool> m_RefreshDict;
        /// <summary>
        /// Per-tab text colour read by EMFTabCtrl_DrawItem. A tab without an entry is drawn in
        /// black.
        /// </summary>
        Dictionary<TabPage, Color> m_TabHeaderColor;

        /// <summary>
        /// The user-defined EMF link control exists from construction. It is moved between panels
        /// so it sits on the selected tab, after that tab's displays.
        /// </summary>
        UserDefinedEMFLink m_udemf = new UserDefinedEMFLink();
        /// <summary>
        /// Created by setupUIComponentsOnUIThread only when an Instrument panel exists, so it can
        /// stay null.
        /// </summary>
        OneClickActions m_actions;

        /// <summary>
        /// This keeps a track of which all EMFs are not Displayed because they are not being
        /// interested in.
        /// </summary>
        List<EMFWrapper> m_HiddenEMFs;

        /// <summary>
        /// The last status XML that was actually processed. ResetEMFXML replays it to rebuild the
        /// displays.
        /// </summary>
        private string m_lastStatus = string.Empty;
        private string m_GCSerialNumber;
        private GC_Configuration m_GCConfiguration;
        // Connection settings are used to get the meta-data via a different connection.
        private GCConnectionConfiguration m_GCConnectionSettings;
        private string m_GCConnectionAddress;
        private string m_ModelNumber;
        private DriverSettings m_DrvSettings;
        /// <summary>
        /// Keyed by EMFWrapper.generateHashCode(Device_ID, EMF_ID), the same key used for every
        /// metadata lookup in this class.
        /// </summary>
        private Dictionary<int, _EMF_MetaData> m_MetaDataDictionary;
        private ImageList m_TabImageIndicatorList;
        /// <summary>
        /// Passed to each EMFDisplay only when it is created. Displays that already exist keep the
        /// value they were built with.
        /// </summary>
        private bool m_bHasOwnership;
        // Label
        private Label m_EmptyControl;
        /// <summary>
        /// Set by the action handlers together with the wait cursor. The next processed status
        /// clears it and restores the default cursor.
        /// </summary>
        private bool m_CursorChanged;
        #endregion

        #region static methods
        #endregion

        #region constructor/init
        public EMFTabDisplayFormat()
        {
            // InitializeComponent adds EMFTabControl to Controls. The steps at the end of the
            // constructor swap it out for the placeholder label.
            this.InitializeComponent();

            this.m_EMFControlDict = new Dictionary<EMFWrapper, UserControl>();
            this.m_EMFComponentDict = new Dictionary<Device_Enum, EMFComponentPanel>();
            this.m_TabPageDict = new Dictionary<EMFComponentPanel, TabPage>();
            this.m_TabHeaderColor = new Dictionary<TabPage, System.Drawing.Color>();
            this.m_HiddenEMFs = new List<EMFWrapper>();
            
            // Tab headers are painted by EMFTabCtrl_DrawItem so the per-tab colours in
            // m_TabHeaderColor can be applied.
            this.EMFTabControl.DrawItem += new DrawItemEventHandler(this.EMFTabCtrl_DrawItem);
            this.Dock = DockStyle.Fill;

            // Double buffering with all painting in WM_PAINT reduces flicker while tabs are
            // repainted after Invalidate.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // Create the image list.
            m_TabImageIndicatorList = new ImageList();
            // The tab ImageIndex values select images from this list by position, so the order of
            // these three Add calls decides which image each index shows.
            m_TabImageIndicatorList.Images.Add(EMFUtility.GreenBall);
            m_TabImageIndicatorList.Images.Add(EMFUtility.YellowTriangle);
            m_TabImageIndicatorList.Images.Add(EMFUtility.RedSquare);
            EMFTabControl.ImageList = m_TabImageIndicatorList;
            
            // Working control placeholder....
            m_EmptyControl = new System.Windows.Forms.Label();
            // A 25 point bold label in the tab control's font family fills the control until the
            // first online status arrives.
            m_EmptyControl.Font = new System.Drawing.Font(EMFTabControl.Font.FontFamily, 25, FontStyle.Bold);

            m_EmptyControl.Text = EMFUtility.Getting_Info_from_GC;
            m_EmptyControl.Dock = DockStyle.Fill;
            
            // The placeholder is shown and the tab control is detached. setEMFxmlOnUIThread and
            // setupUIComponentsOnUIThread reverse this once the instrument is online.
            this.Controls.Add(m_EmptyControl);
            this.Controls.Remove(EMFTabControl);
        }

        public void ShowUI()
        {
            // Fixed size of 810 by 480 pixels at the parent's origin.
            Size = new System.Drawing.Size(810, 480);
            this.Location = new System.Drawing.Point(0, 0);
            this.Show();
        }
        #endregion

        #region Cleanup and Close methods
        public void close()
        {
        }

        // From GC7890 HW
        public string SerialNumber
        {
            get
            {
                return m_GCSerialNumber;
            }
            set
            {
                // Only the first assignment takes effect. It creates the DriverSettings backed by
                // EMFInfo.xml for this serial, and isEMFHidden, HideThisEMF and UnHideThisEMF
                // depend on it, so the serial must be set before any EMF list is processed.
                if (m_DrvSettings == null)
                {
                    m_GCSerialNumber = value;
                    m_DrvSettings = new DriverSettings("EMFInfo.xml", value);
                    // Initialize the EMF
                    EMFUISettings.Initialize(m_DrvSettings);
                    if (m_udemf != null)
                        m_udemf.InstrumentSerialNumber = value;
                }
                else
                {
                    // A second assignment is logged and dropped, so the stored serial and the
                    // settings file stay as they were.
                    tsEMF.TraceEvent(TraceEventType.Error, 0, "Serial number was already set on EMFUIInterface. Resetting it to another value will cause EMFInfo.xml to be rewritten/reloaded. Ignoring this call.");
                }
            }
        }

        // From GC7890 HW
        public GC_Configuration GCConfiguration
        {
            get
            {
                return m_GCConfiguration;
            }
            set
            {
                // GetDeviceTypeName reads this configuration when tabs are created in multi-tab
                // mode, so it needs to be set before setupUIComponents.
                m_GCConfiguration = value;
                m_udemf.SetConfigSettings(m_GCConfiguration);
            }
        }

        // Connection settings are used to get the meta-data via a different connection.
        public GCConnectionConfiguration ConnectionConfiguration
        {
            get
            {
                return m_GCConnectionSettings;
            }
            set
            {
                m_GCConnectionSettings = value;
            }
        }

        // From GC7890 HW
        public string Model
        {
            get
            {
                return m_ModelNumber;
            }
            set
            {
                // Also used as the text of the single tab in single-tab mode.
                m_ModelNumber = value;
                if (m_udemf != null)
                    m_udemf.InstrumentType = value;
            }
        }

        public string ConnectionAddress
        {
            get
            {
                return m_GCConnectionAddress;
            }
            set
            {
                m_GCConnectionAddress = value;
                if (m_udemf != null)
                    m_udemf.IpAddress = value;
            }
        }

        public _EMF_MetaData[] MetaData
        {
            get
            {
                // Returns one entry per distinct key, or null when no metadata has ever been set.
                if (m_MetaDataDictionary != null)
                {
                    return m_MetaDataDictionary.Values.ToArray();
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // A null value is ignored and the previous dictionary is kept.
                if (value != null)
                {
                    // The dictionary is rebuilt from scratch. When two entries produce the same
                    // key, the later one overwrites the earlier one.
                    m_MetaDataDictionary = new Dictionary<int, _EMF_MetaData>();
                    foreach (_EMF_MetaData md in value)
                    {
                        m_MetaDataDictionary[EMFWrapper.generateHashCode(md.ID.Device_ID, md.ID.EMF_ID)] = md;
                    }

                    // The link receives the same dictionary instance, not a copy.
                    if (m_udemf != null)
                        m_udemf.MetaData = m_MetaDataDictionary;
                }
            }
        }

        public void HasGCOwnership(bool bHasOwnership)
        {
            // Affects only displays created after this call, because the flag is read only when an
            // EMFDisplay is constructed.
            m_bHasOwnership = bHasOwnership;
            m_udemf.HasOwnership = bHasOwnership;
        }
        #endregion

        #region Parse EMFXml and setup the UI components
        /// <summary>
        /// One signature serves both setEMFxml and setupUIComponents when they marshal their string
        /// argument to the UI thread.
        /// </summary>
        delegate void setXMLStatusonUIThread(string EMFstatusXml);
        public void setEMFxml(string EMFStatusXml)
        {
            setXMLStatusonUIThread threadMethod = new setXMLStatusonUIThread(setEMFxmlOnUIThread);

            // Invoke is synchronous, so a caller on another thread waits until the status has been
            // applied on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(threadMethod, EMFStatusXml);
            }
            else
                setEMFxmlOnUIThread(EMFStatusXml);
        }

        private void ResetEMFXML()
        {
            // Replays the last processed status through the normal update path.
            // HandleRequestShowAllEMFs uses it to rebuild every display.
            setEMFxml(m_lastStatus);
        }

        public void setEMFxmlOnUIThread(string EMFStatusXml)
        {
            using (new ScopeTracer(tsEMF, "setEMFxml"))
            {
                // An offline instrument or an empty string goes to the else branch and shows the
                // placeholder. m_lastStatus is not changed in that case, so a replay still uses
                // the last good status.
                if (EMFUtilityClass.InstrumentOnline && !String.IsNullOrEmpty(EMFStatusXml))
                {
                    m_lastStatus = EMFStatusXml;
                    // A status arriving after a user action ends the wait cursor that the handler
                    // started.
                    if (m_CursorChanged)
                    {
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        m_CursorChanged = false;
                    }
                    // Only EMFs known before this pass get a flag. For example, with A and B shown
                    // and a new list holding A and C, A is marked true, C is created without a
                    // flag, and B stays false and is removed after the list is walked.
                    m_RefreshDict = new Dictionary<EMFWrapper, bool>();

                    // Initilize the dictionary. all emfs will get  set to be updated only if
                    // they are received from driver.
                    foreach (EMFWrapper ew in m_EMFControlDict.Keys)
                    {
                        m_RefreshDict[ew] = false;
                    }

                    foreach (TabPage page in EMFTabControl.TabPages)
                    {
                        // Every tab is reset to the clean image first, so only EMFs in this status
                        // can set a warning or error image again through ColorTabPageTitle.
                        SetTabHeader(page, EMFUtilityClass.Clean_TabImageIndex);
                    }
                    m_HiddenEMFs = null;
                    // The hidden list is rebuilt on each pass, so it holds only the EMFs that this
                    // status skipped.
                    m_HiddenEMFs = new List<EMFWrapper>();

                    // The link receives the raw status XML before any parsing.
                    if (m_udemf != null)
                        m_udemf.EMFValues = EMFStatusXml;

                    // From here on the tab control is visible instead of the placeholder.
                    this.Controls.Remove(m_EmptyControl);
                    this.Controls.Add(EMFTabControl);

                    {
                        // A null list or a list with no entries skips straight to the removal
                        // pass. In that case every EMF shown before is removed.
                        EMFListHolder list = Utility.GetFromXml<EMFListHolder>(EMFStatusXml);

                        if (list != null && list.List != null)
                        {
                            
                            foreach (Agilent.Analytical.WS7890.Client.EMF e in list.List)
                            {
                                _EMF_MetaData md = null;
                                try
                                {
                                    // A missing metadata entry leaves md null, and the wrapper is
                                    // still built and shown.
                                    if (m_MetaDataDictionary != null)
                                        md = m_MetaDataDictionary[EMFWrapper.generateHashCode(e.Id.Device_ID, e.Id.EMF_ID)];
                                }
                                catch (KeyNotFoundException)
                                {
                                }

                                // The wrapper is used as the key for m_EMFControlDict. A new
                                // wrapper built from the incoming EMF finds the display created
                                // for the same EMF on an earlier pass.
                                EMFWrapper ew = new EMFWrapper(e, md);
                                UserControl ctrl = null;
                                EMFDisplay ed = null;
                                try
                                {
                                    // A KeyNotFoundException leaves ctrl null, and that null marks
                                    // the EMF as new.
                                    ctrl = m_EMFControlDict[ew];

                                    // if you made it here, that means the GUI element already existed.
                                }
                                catch (KeyNotFoundException)
                                {
                                }
                                catch (MissingPrimaryKeyException)
                                {
                                    // This should not happen, I should be able to search with incomplete EMFWrapper just fine
                                }

                                // If hidden EMF, ignore....
                                if (!isEMFHidden(ew))
                                {
                                    // if a gui element was found.
                                    if (ctrl != null)
                                    {
                                        // Update the MetaData of that element.
                                        ed = (EMFDisplay)ctrl;
                                        {
                                            Device_Enum device = (Device_Enum)Enum.Parse(typeof(Device_Enum), e.Id.Device_ID);
                                            // Update the EMF in the gui element.
                                            ed.EMF = ew;
                                            // Set the refresh flag to true for it.....
                                            m_RefreshDict[ew] = true;
                                            // Applies the new thresholds' warning or error state
                                            // to the device's tab header.
                                            ColorTabPageTitle(ew);
                                        }
                                    }
                                    else
                                    {//create the GUI element.
                                        //Find the device for it. There has to be one.
                                        Device_Enum device = (Device_Enum)Enum.Parse(typeof(Device_Enum), e.Id.Device_ID);
                                        EMFComponentPanel component = null;
                                        try
                                        {
                                            component = m_EMFComponentDict[device];
                                        }
                                        catch (KeyNotFoundException)
                                        {
                                        }

                                        // A new device gets its panel and, in multi-tab mode, its
                                        // tab before the display is created. A device whose ID is
                                        // incomplete gets no panel, and the lookup below logs it.
                                        if (component == null)
                                        {
                                            setupComponentContainers(e);
                                        }

                                        //Create the element and add it to the list.
                                        ed = new EMFDisplay(m_bHasOwnership);
                                        // As in the setup pass, an EMF whose display throws in
                                        // setEMF is skipped.
                                        try
                                        {
                                            // setEMF runs before any handler is attached or any
                                            // dictionary entry is added, so a skipped EMF leaves
                                            // no trace in the UI state.
                                            ed.setEMF(ew);
                                        }
                                        catch (System.ArgumentException)
                                        {
                                            //ignore it if it gets an exception in that setting.
                                            continue;
                                        }
                                        // All five display events are routed to this control's
                                        // handlers, which record the action and pass it to the
                                        // host.
                                        ed.setErrorThreshold += new SetThresholdDelg(this.HandleSetErrorThresholdDelg);
                                        ed.setWarningThreshold += new SetThresholdDelg(this.HandleSetWarningThresholdDelg);
                                        ed.RemoveUserDefinedEMF += new RemoveUserDefinedEMFDelg(HandleRemoveUserDefinedEMF);
                                        ed.ResetEMFRequest += new ResetEMFRequest(HandleResetEMFRequest);
                                        ed.SetDefaultThresholds += new SetDefaultThreshold(HandleSetDefaultThresholdDelg);
                                        // Adding the display here means later passes find it and
                                        // update it in place.
                                        m_EMFControlDict.Add(ew, ed);
                                        ColorTabPageTitle(ew);


                                        // Now add it to the GUI...
                                        try
                                        {
                                            // Looked up again because setupComponentContainers may
                                            // have just added the panel.
                                            component = m_EMFComponentDict[device];
                                        }
                                        catch (KeyNotFoundException)
                                        {
                                            tsEMF.TraceEvent(TraceEventType.Error, 0, "Error while seeking Component panel for " + device.ToString() + ". EMFs for this device will not be displayed.");
                                            component = null;
                                        }

                                        if (component != null)
                                        {
                                            // Checked before the removal below, because removing a
                                            // control from a Controls collection clears its
                                            // Parent, which would make this test always false.
                                            bool linkInPanel = m_udemf.Parent == component.EMFListLayout;
                                            if (component.EMFListLayout.InvokeRequired)
                                            {
                                                AddControlToFlowPanelDelegate threadMethodAdd = new AddControlToFlowPanelDelegate(this.AddControlToFlowPanel);
                                                RemoveControlFromFlowPanelDelegate threadMethodRemove = new RemoveControlFromFlowPanelDelegate(this.RemoveControlFromFlowPanel);
                                                // Same order as the direct branch below: take the
                                                // link out, add the display, then put the link back
                                                // so it stays last, if it was in this panel.
                                                this.Invoke(threadMethodRemove, m_udemf, component.EMFListLayout);
                                                this.Invoke(threadMethodAdd, ed, component.EMFListLayout);
                                                if (linkInPanel)
                                                    this.Invoke(threadMethodAdd, m_udemf, component.EMFListLayout);
                                            }
                                            else
                                            {
                                                RemoveControlFromFlowPanel(m_udemf, component.EMFListLayout);
                                                // The link is removed and re-added after the new
                                                // display because AddControlToFlowPanel skips a
                                                // control already in the panel; without the removal
                                                // the link would not move and would end up before
                                                // the new entry. This keeps it last in the flow
                                                // order. It is put back only into the panel it was
                                                // taken out of: a control has one parent, so adding
                                                // it here otherwise would take it off the tab the
                                                // user is on.
                                                AddControlToFlowPanel(ed, component.EMFListLayout);
                                                if (linkInPanel)
                                                    AddControlToFlowPanel(m_udemf, component.EMFListLayout);
                                            }

                                            // Logged only when the display was actually placed in
                                            // a panel.
                                            tsEMF.TraceEvent(TraceEventType.Verbose, 0, "New EMF discovered - " + ew.ToString());
                                        }
                                    }

                                }
                                else
                                {
                                    tsEMF.TraceEvent(TraceEventType.Warning, 0, ew.ToString() + " is set as Hidden. Is not being displayed.");
                                    // Recorded so that HandleRequestShowAllEMFs can find EMFs this
                                    // pass skipped. A hidden EMF still shown from an earlier pass
                                    // keeps a false flag and is removed below.
                                    m_HiddenEMFs.Add(ew);
                                }
                            }
                        }
                        // Remove EMFs that are no longer on the list.
                        foreach (EMFWrapper ew in m_RefreshDict.Keys)
                        {
                            // A false flag means the EMF was shown before but was absent from this
                            // status, or was hidden. RemoveEMFfromDisplay changes only
                            // m_EMFControlDict, so walking m_RefreshDict here is unaffected.
                            if (!m_RefreshDict[ew])
                            {
                                RemoveEMFfromDisplay(ew);
                            }
                        }

                        // Now that we have the EMFs listed, clean up the Tab/EMF display Panel controls that are empty.
                        if (!EMFUISettings.SingleTabDisplay)
                        {
                            // In single-tab mode the shared tab is never removed.
                            EMFComponentPanel RemoveThisPanel = null;
                            foreach (EMFComponentPanel ecp in m_TabPageDict.Keys)
                            {
                                // A tab counts as empty when its panel has no controls, or when it
                                // is the selected tab and holds only one control, which is then
                                // the link that follows the selected tab. Only the first such
                                // panel is removed per status, so two empty tabs take two updates.
                                if (ecp.EMFListLayout.Controls.Count == 0 || (m_TabPageDict[ecp] == EMFTabControl.SelectedTab && ecp.EMFListLayout.Controls.Count == 1))
                                {
                                    if (ecp.EMFListLayout.Controls.Count == 1)
                                    {
                                        // The selection moves to the Instrument tab before an
                                        // empty selected tab is removed, so the user is not left
                                        // without a tab.
                                        EMFComponentPanel comPanel = m_EMFComponentDict[Device_Enum.Instrument];
                                        if (comPanel != null)
                                        {
                                            TabPage newTab = m_TabPageDict[comPanel];
                                            if (newTab != null)
                                            {
                                                EMFTabControl.SelectTab(newTab);
                                            }
                                        }
                                    }
                                    // The panel is only marked here. The actual removal happens
                                    // after the loop, because removing from m_TabPageDict while
                                    // walking its keys would throw.
                                    RemoveThisPanel = ecp;
                                    break;
                                }
                            }
                            if (RemoveThisPanel != null)
                            {
                                // The tab is removed first, then the panel-to-tab entry, then the
                                // device-to-panel entry, so a later EMF for that device recreates
                                // both.
                                TabPage removeTab = m_TabPageDict[RemoveThisPanel];
                                if (removeTab != null)
                                {
                                    this.EMFTabControl.TabPages.Remove(removeTab);
                                    m_TabPageDict.Remove(RemoveThisPanel);
                                    // Device_Enum.Nothing marks that no device was found pointing
                                    // at this panel, and then the device map is left alone.
                                    Device_Enum removeDev = Device_Enum.Nothing;
                                    foreach (Device_Enum de in m_EMFComponentDict.Keys)
                                    {
                                        if (m_EMFComponentDict[de] == RemoveThisPanel)
                                        {
                                            removeDev = de;
                                            break;
                                        }
                                    }
                                    if (removeDev != Device_Enum.Nothing)
                                    {
                                        m_EMFComponentDict.Remove(removeDev);
                                    }
                                }
                            }
                        } 
                    }
                }
                else
                {
                    // Offline or empty status: the placeholder replaces the tab control. The
                    // existing displays and dictionaries are kept for when the instrument is back.
                    if (this.Controls.Contains(EMFTabControl))
                    {
                        this.Controls.Remove(EMFTabControl);
                    }
                    if (!this.Controls.Contains(m_EmptyControl))
                        this.Controls.Add(m_EmptyControl);
                }
            }
        }

        // Remove emf panel from dictionary and Remove its panel from display
        private void RemoveAllEMFFromDisplay()
        {
            // The keys are copied first, because RemoveEMFfromDisplay removes entries from
            // m_EMFControlDict and would break enumeration over its live keys.
            List<EMFWrapper> ewList = new List<EMFWrapper>(m_EMFControlDict.Keys);
            foreach (EMFWrapper e in ewList)
            {                
                    // RemoveEMFfromDisplay also removes the entry itself when the device's panel
                    // is found. The Remove that follows also drops entries left behind when it
                    // returns early.
                    RemoveEMFfromDisplay(e);
                    m_EMFControlDict.Remove(e);
            }
        }

        // Add Single Tab UI
        public void setupUIComponents(string EMFStatusXmls)
        {
            // Same marshalling as setEMFxml, but it leads to the full first build rather than an
            // incremental update.
            setXMLStatusonUIThread threadMethod = new setXMLStatusonUIThread(setupUIComponentsOnUIThread);
            if (this.InvokeRequired)
            {
                this.Invoke(threadMethod, EMFStatusXmls);
            }
            else
                setupUIComponentsOnUIThread(EMFStatusXmls);
        }

        /// <summary>
        /// Makes sure a panel exists for the EMF's device and, in multi-tab mode, a tab to hold it.
        /// It returns false only when the EMF ID or one of its parts is null. An existing panel is
        /// left untouched and true is returned.
        /// </summary>
        public bool setupComponentContainers(Agilent.Analytical.WS7890.Client.EMF e)
        {
            TabPage newTab = null;
            // We neeed these values for all EMFs.
            if (e.Id == null || e.Id.Device_ID == null || e.Id.EMF_ID == null)
            {
                tsEMF.TraceEvent(TraceEventType.Error, 0, "EMF does not have an ID, it will be ignored...");
                return false;
            }

            // Enum.Parse throws ArgumentException when Device_ID names no Device_Enum member, and
            // that exception propagates to the caller.
            Device_Enum DevEnum = (Device_Enum)Enum.Parse(typeof(Device_Enum), e.Id.Device_ID);

            EMFComponentPanel container = null;
            try
            {
                container = m_EMFComponentDict[DevEnum];
            }
            catch (KeyNotFoundException)
            {
                // Multi-tab mode: each device gets its own panel and tab.
                if (!EMFUISettings.SingleTabDisplay)
                {
                    container = new EMFComponentPanel();
                    container.AutoSize = true;
                    container.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    // The selection handler finds a tab's panel by this name through
                    // Controls["tag_ComponentPanel"], so every panel must use it.
                    container.Name = "tag_ComponentPanel";
                    // The panel title falls back from the configured device type name, to the
                    // localized device name, to the label sent with the EMF.
                    String componentName = GetDeviceTypeName(DevEnum);
                    if (!String.IsNullOrEmpty(componentName))
                    {
                        container.ComponentName = componentName;
                    }
                    else {
                        componentName = DevEnum.LocalizedString();
                        if (!String.IsNullOrEmpty(componentName))
                        {
                            container.ComponentName = componentName;
                        }
                        else {
                            container.ComponentName = e.Id.Device_ID_Label;
                        }
                    }
                    container.Dock = DockStyle.Fill;

                    // The tab text uses only the localized name or the EMF label, not the
                    // configured type name.
                    newTab = new TabPage();
                    String labelName = DevEnum.LocalizedString();
                    newTab.ImageIndex = EMFUtilityClass.Clean_TabImageIndex;
                    if (!String.IsNullOrEmpty(labelName))
                    {
                        newTab.Text = labelName;
                    }
                    else
                    {
                        newTab.Text = e.Id.Device_ID_Label;
                    }
                    EMFTabControl.TabPages.Add(newTab);
                    newTab.Controls.Add(container);

                    m_TabPageDict[container] = newTab;
                }
                else
                {
                    // Single-tab mode: every device shares one panel and the one tab.
                    String labelName = DevEnum.LocalizedString();

                    // The first device creates the shared panel, titled with the serial number.
                    // Later devices reuse a non-null panel already in the map, and in this mode
                    // that is the same panel for every device.
                    if (m_EMFComponentDict.Count == 0)
                    {
                        container = new EMFComponentPanel();
                        container.AutoSize = true;
                        container.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                        container.Name = "tag_ComponentPanel";
                        container.ComponentName = this.SerialNumber;
                        container.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        foreach (EMFComponentPanel ecp in m_EMFComponentDict.Values)
                        {
                            if (ecp != null)
                                container = ecp;
                        }
                    }

                    // The single tab is created once, titled with the model, and receives the
                    // shared panel.
                    if (EMFTabControl.TabPages.Count == 0)
                    {
                        newTab = new TabPage();
                        newTab.Text = this.Model;
                        EMFTabControl.TabPages.Add(newTab);
                        newTab.Controls.Add(container);
                    }
                    else
                    {
                        // The tab already exists, so only the mapping below is refreshed.
                        newTab = EMFTabControl.TabPages[0];
                    }

                    m_TabPageDict[container] = newTab;
                }
                // Reached only when the device had no panel, so Add cannot meet a duplicate device
                // key.
                m_EMFComponentDict.Add(DevEnum, container);
            }

            return true;
        }

        public void setupUIComponentsOnUIThread(string EMFStatusXml)
        {
            using (new ScopeTracer(tsEMF, "setupUIComponents"))
            {
                // Unlike setEMFxmlOnUIThread, this builds the UI for any string while online.
                // Offline, it shows the placeholder and returns before FixControl.
                if (EMFUtilityClass.InstrumentOnline)
                {
                    if (this.Controls.Contains(m_EmptyControl))
                        this.Controls.Remove(m_EmptyControl);

                    if (!this.Controls.Contains(EMFTabControl))
                        this.Controls.Add(EMFTabControl);

                    // Existing tabs are cleared before the build. The 800 by 400 size is set
                    // before any tab is added.
                    EMFTabControl.TabPages.Clear();
                    EMFTabControl.Size = new System.Drawing.Size(800, 400);

                    // An unparsable or empty list skips the whole build, including the link
                    // handlers and the one-click actions.
                    EMFListHolder list = Utility.GetFromXml<EMFListHolder>(EMFStatusXml);
                    if (list != null && list.List != null)
                    {
                    // Setup component containers
                    foreach (Agilent.Analytical.WS7890.Client.EMF e in list.List)
                     {
                        // The first pass creates every device's panel before any display is
                        // placed, so the lookup in the second pass finds a panel for each valid
                        // device.
                        if (!setupComponentContainers(e))
                             continue;
                    }
                    
                    foreach (Agilent.Analytical.WS7890.Client.EMF e in list.List)
                    {
                        _EMF_MetaData md = null;
                        // Find the MetaData for it.
                        try
                           {
                                if (m_MetaDataDictionary != null)
                                    md = m_MetaDataDictionary[EMFWrapper.generateHashCode(e.Id.Device_ID, e.Id.EMF_ID)];
                            }
                                catch (KeyNotFoundException)
                               {
                               }


                        EMFWrapper ew = new EMFWrapper(e, md);
                        UserControl ctrl = null;
                        EMFDisplay ed = null;
                        EMFComponentPanel component = null;
                        // The result is only logged, and the EMF continues through the rest of the
                        // loop.
                        if (!ew.CheckValidity())
                        {
                            tsEMF.TraceEvent(TraceEventType.Error, 0, "Validity check on EMF failed.... EMF should be ignored.");
                        }


                        try
                        {
                            ctrl = m_EMFControlDict[ew];

                            // if you made it here, that means the GUI element already existed.
                        }
                        catch (KeyNotFoundException)
                        {
                            // If the key was missing, it means we have a new EMF.
                        }
                        catch (MissingPrimaryKeyException)
                        {
                            // This should not happen, I should be able to search with incomplete EMFWrapper just fine
                        }
                        catch (InvalidOperationException)
                        {
                            // Hashing the wrapper for the lookup failed, so this EMF is skipped
                            // entirely.
                            tsEMF.TraceEvent(TraceEventType.Error, 0, "Can not generate Hash value for EMF. Ignoring this EMF.");
                            continue;
                        }

                        // Only EMFs with no display yet are built. A second entry for the same EMF
                        // in one list hits the else branch and is logged.
                        if (ctrl == null)
                        {
                            // If hidden EMF, ignore....
                            if (!isEMFHidden(ew))
                            {
                                ed = new EMFDisplay(m_bHasOwnership);
                                try
                                {
                                    // An EMF rejected by setEMF is skipped before any handler or
                                    // dictionary entry is added.
                                    ed.setEMF(ew);
                                }
                                catch (System.ArgumentException)
                                {
                                    //ignore it if it gets an exception in that setting.
                                    continue;
                                }
                                ed.setErrorThreshold += new SetThresholdDelg(this.HandleSetErrorThresholdDelg);
                                ed.setWarningThreshold += new SetThresholdDelg(this.HandleSetWarningThresholdDelg);
                                ed.RemoveUserDefinedEMF += new RemoveUserDefinedEMFDelg(HandleRemoveUserDefinedEMF);
                                ed.ResetEMFRequest += new ResetEMFRequest(HandleResetEMFRequest);
                                ed.SetDefaultThresholds += new SetDefaultThreshold(HandleSetDefaultThresholdDelg);
                                m_EMFControlDict.Add(ew, ed);
                                ColorTabPageTitle(ew);

                                Device_Enum device = (Device_Enum)Enum.Parse(typeof(Device_Enum), e.Id.Device_ID);

                                try
                                {
                                    // A device that failed the first pass, for example because its
                                    // ID was incomplete, has no panel. Its display stays in the
                                    // dictionary but is not placed.
                                    component = m_EMFComponentDict[device];
                                }
                                catch (KeyNotFoundException)
                                {
                                    tsEMF.TraceEvent(TraceEventType.Error, 0, "Error while seeking Component panel for " + device.ToString() + ". EMFs for this device will not be displayed.");
                                    component = null;
                                }

                                if (component != null)
                                {
                                    if (component.EMFListLayout.InvokeRequired)
                                    {
                                        AddControlToFlowPanelDelegate threadMethodAdd = new AddControlToFlowPanelDelegate(this.AddControlToFlowPanel);
                                        this.Invoke(threadMethodAdd, ed, component.EMFListLayout);
                                    }
                                    else
                                    {
                                        AddControlToFlowPanel(ed, component.EMFListLayout);
                                    }
                                }
                            }
                            else
                            {
                                tsEMF.TraceEvent(TraceEventType.Warning, 0, ew.ToString() + " is set to be hidden and hence will not be displayed.");
                            }
                        }
                        else
                        {
                            tsEMF.TraceEvent(TraceEventType.Error, 0, "A Display pannel already exists for (" + ew.ToString() + "). This is wrong, this EMF will not be displayed.");
                        }
                    }
                    // Called directly with null arguments to put the link on whichever tab is
                    // selected after the build.
                    EMFTabControl_SelectedIndexChanged(null, null);

                    // + Add the User defined control link maintenance.
                    m_udemf.AddUserDefinedEMF += new AddUserDefinedEMFDelg(HandleAddUserDefinedEMF);
                    m_udemf.RequestHideSelectedEMFs += new RequestHideSelectedEMFs(HandleRequestHideSelectedEMFs);
                    m_udemf.RequestShowAllEMFs += new RequestShowAllEMFs(HandleRequestShowAllEMFs);

                    // +Add one click actions at the backend.
                    // 1. Get EMFComponemntPanel for Instrument device from dictionary
                    EMFComponentPanel instrumentPanel = null;

                    try
                    {
                        // One-click actions are offered only when the instrument itself has a
                        // panel.
                        instrumentPanel = m_EMFComponentDict[Device_Enum.Instrument];
                    }
                    catch (KeyNotFoundException)
                    {
                    }

                    if (instrumentPanel != null)
                    {
                        // 1.  get list of all EMFs for one click actions.
                        List<_EMF_ID_Type> list_EmfIDForOneClick = new List<_EMF_ID_Type>();
                        // The action control is given the IDs of every EMF displayed at this
                        // point. EMFs added by later updates are not in this list.
                        foreach (EMFWrapper ew in m_EMFControlDict.Keys)
                        {
                            list_EmfIDForOneClick.Add(ew.Id);
                        }
                        // The connection settings are passed both to the constructor and through
                        // the property.
                        m_actions = new OneClickActions(this.ConnectionConfiguration, list_EmfIDForOneClick);
                        m_actions.ConnectionConfiguration = this.ConnectionConfiguration;
                        m_actions.RequestResetAction += new OneClickResetActionRequest(HandleOneClickResetAction);
                        // 2. add it to the EMFComponentPanel
                        if (instrumentPanel.InvokeRequired)
                        {
                            AddControlToFlowPanelDelegate threadMethodAdd = new AddControlToFlowPanelDelegate(this.AddControlToFlowPanel);
                            
                            this.Invoke(threadMethodAdd, m_actions, instrumentPanel.EMFListLayout);
                        }
                        else
                        {
                            AddControlToFlowPanel(m_actions, instrumentPanel.EMFListLayout);
                        }
                    }
                    } //End of list not null
                } 
                else
                {
                    if (this.Controls.Contains(EMFTabControl))
                        this.Controls.Remove(EMFTabControl);
                    if (!this.Controls.Contains(m_EmptyControl))
                        this.Controls.Add(m_EmptyControl);
                    return;
                }
                // Reached only on the online path. The offline branch returns before it.
                EMFUISettings.FixControl(this);
            }
        }

        /// <summary>
        /// Sets a tab's image to warning or error from one EMF's thresholds. It returns without
        /// change when the device ID cannot be parsed, or when there is no panel or tab for it.
        /// </summary>
        private void ColorTabPageTitle(EMFWrapper emf)
        {
            TabPage tab = null;
            Device_Enum devID = Device_Enum.Nothing;
            EMFComponentPanel ccPanel = null;

            if (emf == null)
                return;

            try
            {
                // Enum.Parse throws ArgumentNullException, a subclass of ArgumentException, for a
                // null ID, so both unparsable and missing IDs leave devID as Nothing.
                devID = (Device_Enum)Enum.Parse(typeof(Device_Enum), emf.Id.Device_ID);
            }
            catch (ArgumentException)
            {
            }

            if (devID == Device_Enum.Nothing)
                return;

            try
            {
                ccPanel = m_EMFComponentDict[devID];
            }
            catch (KeyNotFoundException)
            {
                return;
            }

            try
            {
                tab = m_TabPageDict[ccPanel];
            }
            catch (KeyNotFoundException)
            {
                return;
            }

            if (tab == null)
                return;

            // An error image is never downgraded within a pass. Tabs are reset to clean only at
            // the start of setEMFxmlOnUIThread.
            if (tab.ImageIndex == EMFUtilityClass.Error_TabImageIndex)
                return; // no use doing rest of it.

            // The warning check runs before the error check, so an EMF that is due on both ends
            // with the error image.
            if (emf.WarningThreshold != null &&
                emf.WarningThreshold.Enable &&
                emf.WarningThreshold.Due)
            {
                SetTabHeader(tab, EMFUtilityClass.Warning_TabImageIndex);
                tsEMF.TraceEvent(TraceEventType.Verbose, 0, emf.ToString() + "Setting the Tab color to " + EMFUtilityClass.Warning_TabHeaderColor + ".");
            }
            if (emf.ErrorThreshold != null &&
                emf.ErrorThreshold.Enable &&
                emf.ErrorThreshold.Due)
            {
                SetTabHeader(tab, EMFUtilityClass.Error_TabImageIndex);
            }
        }

        public void AddControlToFlowPanel(UserControl userCtrl, Control panel)
        {
            // Null arguments are ignored, and a control already in the panel is not added twice,
            // so calling this again does not reorder anything.
            if (panel != null && userCtrl != null)
            {
                if (!panel.Controls.Contains(userCtrl))
                    panel.Controls.Add(userCtrl);
            }
        }
        /// <summary>
        /// Null arguments, or a control that is not in the panel, make this a no-op.
        /// </summary>
        public void RemoveControlFromFlowPanel(UserControl userCtrl, Control panel)
        {
            if (panel != null && userCtrl != null)
            {
                if (panel.Controls.Contains(userCtrl))
                    panel.Controls.Remove(userCtrl);
            }
        }
        /// <summary>
        /// Removes an EMF's display from the dictionary and from its panel. It returns false for a
        /// null wrapper or when the device's panel is missing, and true otherwise, including when
        /// no display existed.
        /// </summary>
        private bool RemoveEMFfromDisplay(EMFWrapper ew)
        {
            if (ew == null)
                return false;

            UserControl ctrl = null;
            try
            {
                ctrl = m_EMFControlDict[ew];
                // if you made it here, that means the GUI element already existed.
            }
            catch (KeyNotFoundException)
            {
            }
            catch (MissingPrimaryKeyException)
            {
                // This should not happen, I should be able to search with incomplete EMFWrapper just fine
            }

            if (ctrl != null && ctrl is EMFDisplay)
            {

                // The entry leaves the dictionary before the display is taken off its panel.
                m_EMFControlDict.Remove(ew);
                // Call remove on EMF display to remove the link to static method.
                ((EMFDisplay)ctrl).remove();

                //Find the EMF Component Panel for it. There has to be one.
                EMFComponentPanel component = null;
                // Enum.Parse throws for an unknown device string, and that exception propagates to
                // the caller.
                Device_Enum device = (Device_Enum)Enum.Parse(typeof(Device_Enum), ew.Id.Device_ID);

                try
                {
                    component = m_EMFComponentDict[device];
                }
                catch (KeyNotFoundException)
                {
                    tsEMF.TraceEvent(TraceEventType.Error, 0, "(While removing the EMF from UI) Error while seeking Component panel for " + device.ToString() + ". Can not remove this EMF from the display");
                    component = null;
                    // mark it to remove...
                    return false;
                }

                //Now remove the user control from the GUI.
                if (component.EMFListLayout.InvokeRequired)
                {
                    RemoveControlFromFlowPanelDelegate threadMethod = new RemoveControlFromFlowPanelDelegate(this.RemoveControlFromFlowPanel);

                    // Invoke runs the removal on the thread that owns the panel and waits for it
                    // to finish.
                    this.Invoke(threadMethod, ctrl, component.EMFListLayout);
                }
                else
                {
                    RemoveControlFromFlowPanel(ctrl, component.EMFListLayout);
                }
                tsEMF.TraceEvent(TraceEventType.Verbose, 0, "EMF removed from UI - " + ew.ToString());
            }
            return true; // no such control. ignore
        }
        #endregion

        #region events handling
        // + EMF Refresh events
        // App Requested events....

        public event SetThresholdDelg setWarningThreshold;
        /// <summary>
        /// Host-facing events. This control raises them after recording the matching user action,
        /// and the host does the instrument work.
        /// </summary>
        public event SetThresholdDelg setErrorThreshold;
        public event ExitingHandler Exiting;
        public event AddUserDefinedEMFDelg AddUserDefinedEMF;
        public event SetDefaultThreshold SetDefaultThresholds;
        public event RemoveUserDefinedEMFDelg RemoveUserDefinedEMF;
        public event EMFRefreshRequest RefreshEMFListRequest;
        public event ResetEMFRequest ResetEMFRequest;

        /// <summary>
        /// The hidden flag is a boolean setting named from the wrapper's hash, with false when it
        /// is absent. For example, a hash of 12345 gives the name "12345isHidden".
        /// </summary>
        private bool isEMFHidden(EMFWrapper testThis)
        {
            // Needs m_DrvSettings, which only the SerialNumber setter creates.
            return m_DrvSettings.GetBoolean(testThis.GetHashCode().ToString() + "isHidden", false);
        }
        private bool HideThisEMF(EMFWrapper hideThis)
        {
            if (hideThis != null && m_DrvSettings != null && m_EMFControlDict != null)
            {
                // The flag is written and saved to file before the display is removed, so the EMF
                // stays hidden on later statuses even if the removal fails.
                m_DrvSettings.SetValue(hideThis.GetHashCode().ToString() + "isHidden", true);
                m_DrvSettings.SaveSettingsToFile();
                if (RemoveEMFfromDisplay(hideThis))
                {
                    // Returns true only when RemoveEMFfromDisplay found the device's panel.
                    m_EMFControlDict.Remove(hideThis);
                    return true;
                }
            }
            return false;
        }

        private bool UnHideThisEMF(EMFWrapper hideThis)
        {
            if (hideThis != null && m_DrvSettings != null)
            {
                // Removing the setting makes isEMFHidden fall back to its default of false. The
                // display itself is rebuilt only when a status is processed again.
                m_DrvSettings.RemoveName(hideThis.GetHashCode().ToString() + "isHidden");
                m_DrvSettings.SaveSettingsToFile();
                return true;
            }
            return false;
        }
        #region Handle Threshold and Error events
        /// <summary>
        /// Shows a wait cursor, records the change as a user action on the link, passes it to the
        /// host, and asks for a refresh. The cursor goes back when the next status is processed.
        /// </summary>
        public void HandleSetWarningThresholdDelg(EMF_ThresholdParameterArgs arg)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            UserAction userAction = new UserAction();
            userAction.ActionType = ControlRequestItemType.SetEMFWarningThreshold;
            userAction.ID = arg.ID;
            userAction.TimeStamp = DateTime.Now;
            userAction.Value = arg.Value;
            m_udemf.AddUserAction(userAction);
            // The flag is set after the wait cursor is shown, so setEMFxmlOnUIThread knows to
            // restore it.
            m_CursorChanged = true;
            if (setWarningThreshold != null)
                setWarningThreshold(arg);
            // The calling thread is blocked for five seconds between passing the change on and
            // asking for a new EMF list.
            Thread.Sleep(5000);
            if (RefreshEMFListRequest != null)
                RefreshEMFListRequest();
        }

        /// <summary>
        /// Same sequence as the warning handler, with the action type for the error threshold.
        /// </summary>
        public void HandleSetErrorThresholdDelg(EMF_ThresholdParameterArgs arg)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            UserAction userAction = new UserAction();
            userAction.ActionType = ControlRequestItemType.SetEMFErrorThreshold;
            userAction.ID = arg.ID;
            userAction.TimeStamp = DateTime.Now;
            userAction.Value = arg.Value;
            m_udemf.AddUserAction(userAction);
            m_CursorChanged = true;
            if (setErrorThreshold != null)
            {
                setErrorThreshold(arg);
            }
            Thread.Sleep(5000);
            if (RefreshEMFListRequest != null)
                RefreshEMFListRequest();
        }

        /// <summary>
        /// Records a defaults request with a null value, then follows the same event, pause and
        /// refresh sequence.
        /// </summary>
        public void HandleSetDefaultThresholdDelg(_EMF_ID_Type arg)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            m_CursorChanged = true;
            UserAction userAction = new UserAction();
            userAction.ActionType = ControlRequestItemType.SetEMFDefaults;
            userAction.ID = arg;
            userAction.TimeStamp = DateTime.Now;
            userAction.Value = null;
            m_udemf.AddUserAction(userAction);
            if (SetDefaultThresholds != null)
                SetDefaultThresholds(arg);
            Thread.Sleep(5000);
            if (RefreshEMFListRequest != null)
                RefreshEMFListRequest();
        }

        /// <summary>
        /// Unlike the threshold handlers, no user action is recorded on the link before the host is
        /// asked to add the EMF.
        /// </summary>
        public void HandleAddUserDefinedEMF(string NameArg, EMF_PRIMARY_COUNTER_TYPE PrimaryEMFArg)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            m_CursorChanged = true;
            if (AddUserDefinedEMF != null)
                AddUserDefinedEMF(NameArg, PrimaryEMFArg);
            Thread.Sleep(5000);
            if (RefreshEMFListRequest != null)
                RefreshEMFListRequest();
        }

        private void HandleRequestHideSelectedEMFs()
        {
            using (new ScopeTracer(tsEMF, "HandleRequestHideSelectedEMFs"))
            {
                // Only displays on the selected tab whose hide box is checked are collected.
                List<EMFWrapper> HideList = new List<EMFWrapper>();

                TabPage currentlySelectedTab = EMFTabControl.SelectedTab;
                foreach (EMFComponentPanel cp in m_TabPageDict.Keys)
                {
                    TabPage tp = m_TabPageDict[cp];
                    if (tp == currentlySelectedTab)
                    {
                        foreach (UserControl c in cp.EMFListLayout.Controls)
                        {
                            EMFDisplay ed = c as EMFDisplay;
                            if (ed != null)
                            {
                                if (ed.isHiddenChecked)
                                {
                                    HideList.Add(ed.EMF);
                                    tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Hiding " + ed.EMF.ToString());
                                }
                            }
                        }
                        // Only one panel maps to the selected tab, so the search stops at the
                        // first match.
                        break;
                    }
                }
                //remove them all.
                foreach (EMFWrapper ew in HideList)
                {
                    // Hiding happens after the panel has been walked, because HideThisEMF removes
                    // controls from the collection being enumerated.
                    HideThisEMF(ew);
                }
            }
            // Raised outside the trace scope, and raised even when nothing was hidden.
            if (RefreshEMFListRequest != null)
                RefreshEMFListRequest();
        }
        private void HandleRequestShowAllEMFs()
        {
            bool showAll = false;
            // m_HiddenEMFs holds only the EMFs the last processed status skipped, so only those
            // can be unhidden here.
            if (m_HiddenEMFs != null)
            {
                foreach (EMFWrapper ew in m_HiddenEMFs)
                {
                    if (isEMFHidden(ew))
                    {
                        UnHideThisEMF(ew);
                        showAll = true;
                    }
                    else
                    {
                        tsEMF.TraceEvent(TraceEventType.Warning, 0, ew.ToString() + " appeared in hidden EMF list but is not marked as hidden in Driversettings.");
                    }
                }
            }
            else
            {
                tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Did not find any EMFs skipped from Display which are marked as hidden.");
            }
            // When at least one EMF was unhidden, every display is dropped and the last status is
            // replayed, so all EMFs, including the unhidden ones, are rebuilt in list order.
            if (showAll)
            {
                // Layout is suspended for the rebuild and redone once when it is resumed with
                // true.
                this.SuspendLayout();
                RemoveAllEMFFromDisplay();
                ResetEMFXML();
                //Add the UserDefinedEMF link back.
                EMFComponentPanel instrumentPanel = this.EMFTabControl.SelectedTab.Controls["tag_ComponentPanel"] as EMFComponentPanel;
                if (instrumentPanel != null)
                {
                    AddControlToFlowPanel(m_udemf, instrumentPanel.EMFListLayout);
                }
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Passes the removal to the host without a pause and without recording a user action. A
        /// null argument still leads to a refresh request.
        /// </summary>
        public void HandleRemoveUserDefinedEMF(EMFWrapper emfArg)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            m_CursorChanged = true;
            if (emfArg != null)
            {
                if (RemoveUserDefinedEMF != null)
                    RemoveUserDefinedEMF(emfArg);
            }
            if (RefreshEMFListRequest != null)
                RefreshEMFListRequest();
        }
        #endregion
        #region Handle one click actions.
        /// <summary>
        /// Records a reset as a user action with the given value, then passes it to the host,
        /// pauses five seconds and asks for a refresh, like the threshold handlers.
        /// </summary>
        public void HandleResetEMFRequest(_EMF_ID_Type emfIDArg, _EMF_ValueType ValueArg)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            UserAction userAction = new UserAction();
            userAction.ID = emfIDArg;
            userAction.TimeStamp = DateTime.Now;
            userAction.ActionType = ControlRequestItemType.EMFReset;
            userAction.Value = ValueArg;
            m_udemf.AddUserAction(userAction);
            m_CursorChanged = true;
            if (ResetEMFRequest != null)
                ResetEMFRequest(emfIDArg, ValueArg);
            Thread.Sleep(5000);
            if (RefreshEMFListRequest != null)
                RefreshEMFListRequest();
        }

        /// <summary>
        /// A null list means "every EMF of dev_ID currently displayed on its panel". A null list with
        /// Device_Enum.Nothing, or a device without a panel, does nothing and requests no refresh.
        /// An empty list requests only the refresh.
        /// </summary>
        public void HandleOneClickResetAction(Device_Enum dev_ID, List<_EMF_ID_Type> list)
        {
            // get emfs for device if list is null.
            if (list == null)
            {
                if (dev_ID != Device_Enum.Nothing)
                {
                    list = GetEMFsForDevice(dev_ID);
                }
                if (list == null)
                {
                    return; // no list from device, no list from input, alvida!
                }
            }
            // When the host has no ResetEMFRequest subscriber, this loop does nothing, but the
            // refresh request below is still raised.
            foreach (_EMF_ID_Type emfID in list)
            {
                _EMF_MetaData md = null;
                try
                {
                    if (m_MetaDataDictionary != null)
                        md = m_MetaDataDictionary[EMFWrapper.generateHashCode(emfID.Device_ID, emfID.EMF_ID)];
                }
                catch (KeyNotFoundException)
                {
                    // okay to fail to find it.
                }

                if (ResetEMFRequest != null)
                {
                    // If we have it on the display, then get the value from that control.
                    EMFWrapper lookupKey = new EMFWrapper();
                    lookupKey.Id = emfID;

                    // If the EMF is being displayed, get the value from it.
                    // Otherwise, reset with null.
                    if (m_EMFControlDict.ContainsKey(lookupKey))
                    {
                        EMFDisplay ed = m_EMFControlDict[lookupKey] as EMFDisplay;
                        if (ed != null)
                        {
                            // A displayed EMF is reset with the value its display currently holds.
                            // Any other EMF is reset with null.
                            ResetEMFRequest(emfID, ed.EMF.Value);
                        }
                        else
                        {
                            ResetEMFRequest(emfID, null);
                        }
                    }
                    else
                    {
                        ResetEMFRequest(emfID, null);
                    }
                }
            }
            if (RefreshEMFListRequest != null)
                RefreshEMFListRequest();
        }
        #endregion
        #endregion

        #region utility methods
        /// <summary>
        /// Moves the link onto the panel of the newly selected tab. A control has one parent, so
        /// adding it to this panel takes it off the previous tab.
        /// </summary>
        private void EMFTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no tab there is no panel to show the link in.
            if (this.EMFTabControl.SelectedTab == null)
                return;
            // add the user defined control at the end.
            EMFComponentPanel instrumentPanel = this.EMFTabControl.SelectedTab.Controls["tag_ComponentPanel"] as EMFComponentPanel;
            if (instrumentPanel != null)
            {
                if (instrumentPanel.EMFListLayout.InvokeRequired)
                {
                    AddControlToFlowPanelDelegate threadMethodAdd = new AddControlToFlowPanelDelegate(this.AddControlToFlowPanel);
                    this.Invoke(threadMethodAdd, m_udemf, instrumentPanel.EMFListLayout);
                }
                else
                {
                    AddControlToFlowPanel(m_udemf, instrumentPanel.EMFListLayout);
                }
            }
        }
        #endregion

        #region button events
        /// <summary>
        /// Opened from the tab control's context menu, and shown without blocking this control.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OptionsScreen UserSetting = new OptionsScreen();
            UserSetting.Show();
        }
        #endregion


        /// <summary>
        /// Sets the image shown on the tab and repaints the tab strip.
        /// </summary>
        private void SetTabHeader(TabPage page, int imageIconIndex)
        {
            page.ImageIndex = imageIconIndex;
            EMFTabControl.Invalidate();
        }

        private void SetTabHeader(TabPage page, Color color)
        {
            // Stores the text colour that EMFTabCtrl_DrawItem uses for this tab, then repaints.
            m_TabHeaderColor[page] = color;
            EMFTabControl.Invalidate();
        }

        /// <summary>
        /// Paints one tab header. The selected tab gets a white background and the others a
        /// translucent light grey, and the text is centred in the tab's colour, bold when that
        /// colour is DarkRed.
        /// </summary>
        private void EMFTabCtrl_DrawItem(object sender, DrawItemEventArgs e)
        {
            Brush headerColor = null;
            e.DrawBackground();
            Font tabFont = e.Font;
            if (e.Index == this.EMFTabControl.SelectedIndex)
            {
                using (Brush back = new SolidBrush(Color.White))
                    e.Graphics.FillRectangle(back, e.Bounds);
            }
            else
            {
                using (Brush back = new SolidBrush(Color.FromArgb(60, Color.LightGray)))
                    e.Graphics.FillRectangle(back, e.Bounds);

            }
            // Note this just gets the size.
            SizeF sz = e.Graphics.MeasureString(this.EMFTabControl.TabPages[e.Index].Text, e.Font);


            // Finally, draw the item.
            try
            {
                // A tab with no stored colour throws KeyNotFoundException here and falls back to
                // black.
                headerColor = new SolidBrush(m_TabHeaderColor[this.EMFTabControl.TabPages[e.Index]]);
                if (m_TabHeaderColor[this.EMFTabControl.TabPages[e.Index]] == Color.DarkRed)
                {
                    tabFont = new Font(e.Font, FontStyle.Bold);
                }
            }
            catch (KeyNotFoundException)
            {
                headerColor = new SolidBrush(Color.Black);
            }
            // Centring example: bounds from x=10 with width 100 and text 40 wide give x = 10 +
            // (100 - 40) / 2 = 40. The vertical position is shifted down by one pixel.
            e.Graphics.DrawString(this.EMFTabControl.TabPages[e.Index].Text, tabFont, headerColor, e.Bounds.Left + (e.Bounds.Width - sz.Width) / 2, e.Bounds.Top + (e.Bounds.Height - sz.Height) / 2 + 1);
            headerColor.Dispose();
            // Only the bold font created above is disposed. e.Font belongs to the event.
            if (tabFont != e.Font)
                tabFont.Dispose();

            // For bounds (0, 0, 100, 20), Offset gives y=1, and Inflate(0, -1) adds 1 to y and
            // removes 2 from height, so the white outline is drawn at (0, 2, 100, 18).
            Rectangle r = e.Bounds;
            r.Offset(0, 1);
            r.Inflate(0, -1);
            e.Graphics.DrawRectangle(Pens.White, r);

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Returns the configured type name for a device slot, or an empty string when the slot is
        /// not present or the device has no case here. setupComponentContainers then falls back to
        /// the localized device name.
        /// </summary>
        private string GetDeviceTypeName(Device_Enum devID)
        {
            switch (devID)
            {
                case Device_Enum.Front_Inlet:
                    // The inlet cases index the array without a length check, unlike the detector,
                    // column and valve cases.
                    return DeviceTypeIds.Display(this.GCConfiguration.Fixed.Inlet[0].TypeID);
                case Device_Enum.Back_Inlet:
                    return DeviceTypeIds.Display(this.GCConfiguration.Fixed.Inlet[1].TypeID);
                case Device_Enum.Front_Detector:
                    // Detectors are named by the type of their first signal. For example, with two
                    // detectors configured, Third_Detector finds length 2, which is not greater
                    // than 2, and returns an empty string.
                    if (this.GCConfiguration.Fixed.Detector.Length > 0)
                        return DeviceTypeIds.Display(this.GCConfiguration.Fixed.Detector[0].Signal[0].TypeID);
                    else
                        return string.Empty;
                case Device_Enum.Back_Detector:
                    if (this.GCConfiguration.Fixed.Detector.Length > 1)
                        return DeviceTypeIds.Display(this.GCConfiguration.Fixed.Detector[1].Signal[0].TypeID);
                    else
                        return string.Empty;
                case Device_Enum.Third_Detector:
                    if (this.GCConfiguration.Fixed.Detector.Length > 2)
                        return DeviceTypeIds.Display(this.GCConfiguration.Fixed.Detector[2].Signal[0].TypeID);
                    else
                        return string.Empty;
                case Device_Enum.Fourth_Detector:
                    if (this.GCConfiguration.Fixed.Detector.Length > 3)
                        return DeviceTypeIds.Display(this.GCConfiguration.Fixed.Detector[3].Signal[0].TypeID);
                    else
                        return string.Empty;
                // Columns return their Type string directly, without a display lookup.
                case Device_Enum.Column1:
                    if (this.GCConfiguration.Variable.Column.Length > 0)
                        return this.GCConfiguration.Variable.Column[0].Type;
                    else
                        return string.Empty;
                case Device_Enum.Column2:
                    if (this.GCConfiguration.Variable.Column.Length > 1)
                        return this.GCConfiguration.Variable.Column[1].Type;
                    else
                        return string.Empty;
                case Device_Enum.Column3:
                    if (this.GCConfiguration.Variable.Column.Length > 2)
                        return this.GCConfiguration.Variable.Column[2].Type;
                    else
                        return string.Empty;
                case Device_Enum.Column4:
                    if (this.GCConfiguration.Variable.Column.Length > 3)
                        return this.GCConfiguration.Variable.Column[3].Type;
                    else
                        return string.Empty;
                case Device_Enum.Column5:
                    if (this.GCConfiguration.Variable.Column.Length > 4)
                        return this.GCConfiguration.Variable.Column[4].Type;
                    else
                        return string.Empty;
                case Device_Enum.Column6:
                    if (this.GCConfiguration.Variable.Column.Length > 5)
                        return this.GCConfiguration.Variable.Column[5].Type;
                    else
                        return string.Empty;
                // Injectors are named by the injector model, and are empty when that injector is
                // not configured.
                case Device_Enum.Front_Injector:
                    if (this.GCConfiguration.Fixed.ALS.FrontInjector != null)
                        return this.GCConfiguration.Fixed.ALS.FrontInjector.Model;
                    else
                        return string.Empty;
                case Device_Enum.Back_Injector:
                    if (this.GCConfiguration.Fixed.ALS.BackInjector != null)
                        return this.GCConfiguration.Fixed.ALS.BackInjector.Model;
                    else
                        return string.Empty;
                // Valves are numbered from 1 in the enum and from 0 in the array. For example,
                // Valve3 reads Valve[2] and needs at least three valves configured.
                case Device_Enum.Valve1:
                    if (this.GCConfiguration.Variable.Valve.Length > 0)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[0].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve2:
                    if (this.GCConfiguration.Variable.Valve.Length > 1)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[1].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve3:
                    if (this.GCConfiguration.Variable.Valve.Length > 2)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[2].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve4:
                    if (this.GCConfiguration.Variable.Valve.Length > 3)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[3].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve5:
                    if (this.GCConfiguration.Variable.Valve.Length > 4)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[4].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve6:
                    if (this.GCConfiguration.Variable.Valve.Length > 5)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[5].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve7:
                    if (this.GCConfiguration.Variable.Valve.Length > 6)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[6].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve8:
                    if (this.GCConfiguration.Variable.Valve.Length > 7)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[7].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve9:
                    if (this.GCConfiguration.Variable.Valve.Length > 8)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[8].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve10:
                    if (this.GCConfiguration.Variable.Valve.Length > 9)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[9].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve11:
                    if (this.GCConfiguration.Variable.Valve.Length > 10)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[10].Type);
                    }
                    else
                        return string.Empty;
                case Device_Enum.Valve12:
                    if (this.GCConfiguration.Variable.Valve.Length > 11)
                    {
                        return ValveTypeIds.Display(this.GCConfiguration.Variable.Valve[11].Type);
                    }
                    else
                        return string.Empty;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns null when there is no panel for the device, and an empty list when the panel
        /// holds no displays of the device. Only EMFDisplay controls of dev_ID count, so the
        /// user-defined link, the one-click control and, in single-tab mode, the other devices'
        /// displays on the shared panel are skipped.
        /// </summary>
        private List<_EMF_ID_Type> GetEMFsForDevice(Device_Enum dev_ID)
        {
            // Returns null when no panel is found, so HandleOneClickResetAction gives up without a
            // refresh. An empty list means the panel exists but has no displays for the device.
            List<_EMF_ID_Type> ret = new List<_EMF_ID_Type>();
            // go over the emflistpanel
            if (m_EMFComponentDict == null)
                return null;
            EMFComponentPanel derivedPanel = null;
            try
            {
                derivedPanel = m_EMFComponentDict[dev_ID];
            }
            catch (KeyNotFoundException)
            {
            }

            if (derivedPanel == null ||
                derivedPanel.Controls == null)
            {
                return null;
            }

            FlowLayoutPanel panel = derivedPanel.EMFListLayout;
            foreach (Control c in panel.Controls)
            {
                if (c is EMFDisplay)
                {
                    EMFWrapper ew = ((EMFDisplay)c).EMF;
                    // In single-tab mode the shared panel holds every device's displays, so each
                    // one is filtered by its own device.
                    if ((Device_Enum)Enum.Parse(typeof(Device_Enum), ew.Id.Device_ID) == dev_ID)
                        ret.Add(ew.Id);
                }
            }

            return ret;
        }

        private void EMFTabDisplayFormat_Load(object sender, EventArgs e)
        {
            // FixControl is applied to the tab control when the control loads.
            // setupUIComponentsOnUIThread applies it again to the whole control after a build.
            EMFUISettings.FixControl(EMFTabControl);
        }

        private void EMFTabDisplayFormat_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Pressing F1 anywhere in this control opens this help page.
            HelpInfo.ShowDriverHelp("EMF/EMF.htm");
        }

        // Mono raises HelpRequested on the focused control alone; Windows passes it up to this screen.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks the key as handled, so the base class does not process F1 again
            // after help has been raised here.
            if (keyData == Keys.F1 && Environment.OSVersion.Platform == PlatformID.Unix)
            {
                OnHelpRequested(new HelpEventArgs(MousePosition));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #region dispose and init
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which owns the context menu strip.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EMFTabDisplayFormat));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EMFTabControl = new System.Windows.Forms.TabControl();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // EMFTabControl
            // 
            this.EMFTabControl.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.EMFTabControl, "EMFTabControl");
            this.EMFTabControl.Name = "EMFTabControl";
            this.EMFTabControl.SelectedIndex = 0;
            this.EMFTabControl.SelectedIndexChanged += new System.EventHandler(this.EMFTabControl_SelectedIndexChanged);
            // 
            // EMFTabDisplayFormat
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.EMFTabControl);
            this.MinimumSize = new System.Drawing.Size(300, 150);
            this.Name = "EMFTabDisplayFormat";
            this.Load += new System.EventHandler(this.EMFTabDisplayFormat_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EMFTabDisplayFormat_HelpRequested);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem optionsToolStripMenuItem;
        /// <summary>
        /// Added and removed at run time: it is detached in favour of the placeholder label while
        /// the instrument is offline, and attached again once an online status is processed.
        /// </summary>
        private TabControl EMFTabControl;

        #endregion

        #endregion
    }
}
