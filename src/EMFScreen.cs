/*
 * Builds and refreshes a screen of EMF displays from XML status lists. setupUIComponents reads a
 * list, creates one EMFComponentPanel per device in the top-down flow panel, then one EMFDisplay
 * per EMF inside its device's panel. Both are recorded in two dictionaries that later calls share.
 * setEMFxml then looks each updated EMF up in the display dictionary and hands the new data to the
 * matching display, so setup must run first for a given EMF or its updates are only traced as
 * errors. Threshold edits and reset requests from the displays leave through this screen's own
 * events.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using Agilent.RapidControl.Types;
using Agilent.Analytical.WS7890.Client;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
   [CLSCompliant(false)]
   public class EMFScreen : UserControl, EMFUIInterface
   {
      #region GCUI members and events

      [CLSCompliant(false)]
      public event DriverRequestEventHandler DriverRequest;
      [CLSCompliant(false)]
      public event LogEntryEventHandler LogEntry;
      public void ReturnedRequestResponse(string xmlResponse)
      {
      }
      [CLSCompliant(false)]
      public event DirectControlEventHandler DirectControl;
      [CLSCompliant(false)]
      public event RequestResponseEventHandler RequestResponse;
      public void ShowUI()
      {
         // The size is set on every call, before the control is shown.
         this.Size = new Size(500, 750);
         this.Show();
      }
      public void close()
      {
      }


      public String SerialNumber
      {
         get;
         set;
      }

      public Analytical.WS7890.Client.GC_Configuration GCConfiguration
      {
         get;
         set;
      }

      public String Model
      {
         get;
         set;
      }        

      public string ConnectionAddress
      {
         get;
         set;
      }

      public Analytical.WS7890.Client.GCConnectionConfiguration ConnectionConfiguration
      {
         get;
         set;
      }

      /// <summary>
      /// Only stored and returned here; nothing in this class reads it.
      /// </summary>
      private Analytical.WS7890.Client._EMF_MetaData[] m_MetaData;
      public Analytical.WS7890.Client._EMF_MetaData[] MetaData
      {
         get
         {
            return m_MetaData;
         }
         set
         {
            m_MetaData = value;
         }
      }
      public void HasGCOwnership(bool bHasOwnership)
      {
      }

      /// <summary>
      /// Static, so every EMFScreen instance writes to the same "EMF7890" trace source, with all
      /// levels enabled.
      /// </summary>
      static TraceSource tsEMF = new TraceSource("EMF7890", SourceLevels.All);

      /// <summary>
      /// Updates displays that already exist. A null holder or null list does nothing, and an EMF
      /// with no display is traced and skipped.
      /// </summary>
      public void setEMFxml(string EMFStatusXml)
      {
         using (ScopeTracer scopeTracerEMF = new ScopeTracer(tsEMF, "setEMFxml"))
         {
            EMFListHolder lh = Utility.GetFromXml<EMFListHolder>(EMFStatusXml);
            if ((lh != null) && (lh.List != null))
            {
               //use the list of updated emfs to call each respective on their
               //EMF properties
               EMFWrapper emfwrap;
               Control guiObj;//UI item that displays the emf
               EMFDisplay emfdispObj;//UI item that displays the emf

               foreach (Agilent.Analytical.WS7890.Client.EMF emf in lh.List)
               {
                  emfwrap = new EMFWrapper(emf);
                  guiObj = null;
                  emfdispObj = null;
                  //determine the EMF UI object
                  try
                  {
                     // The lookup depends on EMFWrapper's equality and hashing. Either caught
                     // exception leaves guiObj null, so the EMF falls through to the error trace.
                     guiObj = m_EMFControlDict[emfwrap]; //this is the easiest, but not safest way to get the item
                  }
                  catch (KeyNotFoundException)
                  {
                  }
                  catch (System.Data.MissingPrimaryKeyException)
                  {
                  }

                  if (guiObj != null)   //update the EMF in the UI container (if it exists) Update
                  {
                     // Only EMFDisplay objects are ever added to m_EMFControlDict in this class,
                     // so this cast holds for entries created here.
                     emfdispObj = (EMFDisplay)guiObj;
                     Device_Enum devId = (Device_Enum)Enum.Parse(typeof(Device_Enum), emf.Id.Device_ID);
                     // The display receives the wrapper built from this update, not the one stored
                     // as its dictionary key.
                     emfdispObj.EMF = emfwrap;
                  }
                  else
                  {
                     tsEMF.TraceEvent(TraceEventType.Error, 0, "No Component panel was found for (" + emfwrap.ToString() + "). This EMF will not be displayed.");

                  }
               }
            }
         }
      }

      /// <summary>
      /// Invoke blocks until setupUIComponentsOnUIThread has finished on the UI thread, so callers
      /// on other threads return only after the controls exist.
      /// </summary>
      public void setupUIComponents(string EMFStatusXmls)
      {
         //To deal with UI syncronization we use the form's invoke requried to make sure we're running on the UI's thread, and if not we use the
         //form's invoke mechanism to call our UI functionality there
         setXMLStatusonUIThread threadDelegate;
         if (this.InvokeRequired)
         {
            threadDelegate = setupUIComponentsOnUIThread;

            this.Invoke(threadDelegate, new object[] { EMFStatusXmls });
         }
         else
            setupUIComponentsOnUIThread(EMFStatusXmls);
      }

      /// <summary>
      /// Works in two passes over the same list. The first pass builds all device panels; the
      /// second builds the displays, which look those panels up in m_EMFComponentDict, so the first
      /// pass has to finish first.
      /// </summary>
      public void setupUIComponentsOnUIThread(string EMFStatusXml)
      {
         using (ScopeTracer scopeTracerEMF = new ScopeTracer(tsEMF, "setupUIComponents"))
         {

            EMFListHolder lh = Utility.GetFromXml<EMFListHolder>(EMFStatusXml);
            if ((lh != null) && (lh.List != null))
            {
               //first we need to setup the groups where we will store the emfs
               //this involved creating a panel for each deive type
               foreach (Agilent.Analytical.WS7890.Client.EMF emf in lh.List)
               {
                  bool newItem = true;
                  // Enum.Parse throws ArgumentException when Device_ID names no Device_Enum
                  // member. There is no handler for it here, so the exception leaves the method.
                  Device_Enum devId = (Device_Enum)Enum.Parse(typeof(Device_Enum), emf.Id.Device_ID);
                  EMFComponentPanel emfCompPanel = null;
                  try
                  {
                     // Panels are shared per device. For example, three EMFs for the same device
                     // give one panel: the first EMF creates it and the other two find it here.
                     emfCompPanel = m_EMFComponentDict[devId];
                     newItem = false;
                  }
                  catch (KeyNotFoundException)
                  {
                     emfCompPanel = new EMFComponentPanel();
                  }

                  if (newItem)
                  {
                     try
                     {
                        // If this Add fails, the panel is still named and added to the flow panel.
                        // However, the second pass cannot find it, so that device's EMFs get no
                        // displays.
                        m_EMFComponentDict.Add(devId, emfCompPanel);
                     }
                     catch (ArgumentException)
                     {
                        tsEMF.TraceEvent(TraceEventType.Error, 0, "Exception received while adding Component panel for " + devId.ToString() + " to dictionary. This EMF will not be displayed.");

                     }
                  }

                  //add the new panel to the class's flowlayoutpanel EMFFlowLayoutPanel
                  emfCompPanel.ComponentName = Device_ExtensionMethod.LocalizedString(devId);
                  // The name is reassigned and the add is repeated for reused panels too, once for
                  // each EMF of that device.
                  if (EMFFlowLayoutPanel.InvokeRequired)
                  {
                     AddControlToFlowPanelDelegate d = new AddControlToFlowPanelDelegate(this.AddControlToFlowPanel);
                     this.Invoke(d, new object[] { emfCompPanel, EMFFlowLayoutPanel });
                  }
                  else
                  {
                     AddControlToFlowPanel(emfCompPanel, EMFFlowLayoutPanel);
                  }
               }

               //now we need to determine the type of EMF we have and create the appropriate controls for it
               //use the list of emfs to create the UI items
               EMFWrapper emfwrap;
               Control guiObj;//UI item that displays the emf
               EMFDisplay emfdispObj;//UI item that displays the emf
               foreach (Agilent.Analytical.WS7890.Client.EMF emf in lh.List)
               {
                  // A fresh wrapper is built for each EMF, so finding an existing display relies
                  // on wrapper equality rather than on reference identity.
                  emfwrap = new EMFWrapper(emf);
                  guiObj = null;
                  emfdispObj = null;
                  EMFComponentPanel emfCompPanel = null;
                  //determine the EMF UI object
                  try
                  {
                     guiObj = m_EMFControlDict[emfwrap]; //this is the easiest, but not safest way to get the item
                  }
                  catch (KeyNotFoundException)
                  {
                  }
                  catch (System.Data.MissingPrimaryKeyException)
                  {
                  }

                  // Only unseen EMFs get a display. Running setup again with the same list takes
                  // the else branch and traces each EMF as a duplicate.
                  if (guiObj == null)
                  {
                     emfdispObj = new EMFDisplay();
                     Device_Enum devId = (Device_Enum)Enum.Parse(typeof(Device_Enum), emf.Id.Device_ID);

                     try
                     {
                        // If setEMF rejects the EMF, it is skipped before any handler is attached
                        // or dictionary entry is made.
                        emfdispObj.setEMF(emfwrap);
                     }
                     catch (ArgumentException)
                     {
                        continue;
                     }
                     // Threshold edits and reset requests made on a display are passed on through
                     // this screen's own events.
                     emfdispObj.setErrorThreshold += new SetThresholdDelg(HandleSetErrorThresholdDelg);
                     emfdispObj.setWarningThreshold += new SetThresholdDelg(HandleSetWarningThresholdDelg);
                     emfdispObj.ResetEMFRequest += new ResetEMFRequest(HandleResetEMFRequest);

                     //track all that we're doing
                     m_EMFControlDict.Add(emfwrap, emfdispObj); //e.g. copy the new emf display object into the dictionary of existing display objects

                     try
                     {
                        // This lookup fails only when the first pass could not register the
                        // device's panel. The display then stays in the dictionary but is never
                        // shown.
                        emfCompPanel = m_EMFComponentDict[devId];
                     }
                     catch (KeyNotFoundException)
                     {
                        tsEMF.TraceEvent(TraceEventType.Error, 0, "Error while seeking Component panel for " + devId.ToString() + ". EMFs for this device will not be displayed.");
                        emfCompPanel = null;
                     }

                     if (emfCompPanel != null)
                     {
                        if (emfCompPanel.EMFListLayout.InvokeRequired)
                        {
                           AddControlToFlowPanelDelegate d = new AddControlToFlowPanelDelegate(this.AddControlToFlowPanel);
                           this.Invoke(d, new object[] { emfdispObj, emfCompPanel.EMFListLayout });
                        }
                        else
                        {
                           AddControlToFlowPanel(emfdispObj, emfCompPanel.EMFListLayout);
                        }
                     }
                  }
                  else
                  {
                     tsEMF.TraceEvent(TraceEventType.Error, 0, "A Display pannel already exists for (" + emfwrap.ToString() + "). This is wrong, this EMF will not be displayed.");

                  }
               }
            }
         }
      }

      /// <summary>
      /// Does nothing when either argument is null; it is also the target of the Invoke calls
      /// above.
      /// </summary>
      public void AddControlToFlowPanel(UserControl userCtrl, Control panel)
      {
         if ((panel != null) && (userCtrl != null))
         {
            panel.Controls.Add(userCtrl);
         }
      }

      #endregion //GCUI members and events

      /// <summary>
      /// Maps each EMF, by its wrapper, to its display, so setEMFxml can find it later.
      /// </summary>
      Dictionary<EMFWrapper, UserControl> m_EMFControlDict;
      /// <summary>
      /// Holds one panel per device, filled in the first pass of setup.
      /// </summary>
      Dictionary<Device_Enum, EMFComponentPanel> m_EMFComponentDict;
      #region EMF UI members, delegates and events
      public event SetThresholdDelg setWarningThreshold;
      public event SetThresholdDelg setErrorThreshold;
      public event ResetEMFRequest ResetEMFRequest;
      public event SetDefaultThreshold SetDefaultThresholds;
      public event ExitingHandler Exiting;
      public event AddUserDefinedEMFDelg AddUserDefinedEMF;
      public event EMFRefreshRequest RefreshEMFListRequest;
      public event RemoveUserDefinedEMFDelg RemoveUserDefinedEMF;

      /// <summary>
      /// Relays a display's warning-threshold edit; with no subscriber, the edit is dropped.
      /// </summary>
      public void HandleSetWarningThresholdDelg(EMF_ThresholdParameterArgs arg)
      {
         if (setWarningThreshold != null)
         {
            setWarningThreshold(arg);
         }
      }

      /// <summary>
      /// Relays a display's error-threshold edit; with no subscriber, the edit is dropped.
      /// </summary>
      public void HandleSetErrorThresholdDelg(EMF_ThresholdParameterArgs arg)
      {
         if (setErrorThreshold != null)
         {
            setErrorThreshold(arg);
         }
      }

      /// <summary>
      /// Relays a display's reset request with its id and value unchanged.
      /// </summary>
      public void HandleResetEMFRequest(_EMF_ID_Type emfIDArg, _EMF_ValueType ValueArg)
      {
         if (ResetEMFRequest != null)
         {
            ResetEMFRequest(emfIDArg, ValueArg);
         }
      }

      private void button3_Click(object sender, EventArgs e)
      {
         if (Exiting != null)
            Exiting(this);

         this.ParentForm.Close();
      }

      /// <summary>
      /// Declared with new rather than override, so this version runs only when called through an
      /// EMFScreen reference. Exiting is raised after the handle is gone.
      /// </summary>
      public new void DestroyHandle()
      {
         using (ScopeTracer scopeTracerEMF = new ScopeTracer(tsEMF, "DestroyHandle"))
         {
            base.DestroyHandle();

            if (Exiting != null)
            {
               Exiting(this);
            }
         }
      }

      #endregion //EMF UI members, delegates and events



      /// <summary>
      /// Removes any controls added to the flow panel before Load, while both dictionaries keep
      /// their entries.
      /// </summary>
      private void EMFScreen_Load(object sender, EventArgs e)
      {
         EMFFlowLayoutPanel.Controls.Clear();
      }

      /// <summary>
      /// The dictionaries are created here, so setup and update calls need a constructed instance
      /// and share its state.
      /// </summary>
      public EMFScreen()
      {
         InitializeComponent();
         m_EMFControlDict = new Dictionary<EMFWrapper, UserControl>();
         m_EMFComponentDict = new Dictionary<Device_Enum, EMFComponentPanel>();
      }

      #region Designer generated code
      private System.ComponentModel.IContainer components;

      private FlowLayoutPanel EMFFlowLayoutPanel;
      /// <summary>
      /// Disposes the designer container, if one was created, before the base control.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      /// <summary>
      /// The flow panel fills the control, grows and shrinks with its content, and stacks device
      /// panels vertically without wrapping.
      /// </summary>
      private void InitializeComponent()
      {
         this.EMFFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
         this.SuspendLayout();
         // 
         // EMFFlowLayoutPanel
         // 
         this.EMFFlowLayoutPanel.AutoSize = true;
         this.EMFFlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.EMFFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.EMFFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
         this.EMFFlowLayoutPanel.Location = new System.Drawing.Point(0, 0);
         this.EMFFlowLayoutPanel.Name = "EMFFlowLayoutPanel";
         this.EMFFlowLayoutPanel.Size = new System.Drawing.Size(0, 0);
         this.EMFFlowLayoutPanel.TabIndex = 4;
         this.EMFFlowLayoutPanel.WrapContents = false;
         // 
         // EMFScreen
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSize = true;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;

         this.Controls.Add(this.EMFFlowLayoutPanel);
         this.Name = "EMFScreen";
         this.Size = new System.Drawing.Size(0, 0);
         this.Load += new EventHandler(EMFScreen_Load);
         this.ResumeLayout(false);
         this.PerformLayout();
      }
      #endregion
   }
}
