/*
 * Runs a dialog where the user names a new user-defined EMF and picks the primary counter it is
 * based on. SetupUI must fill the combo box before the user clicks Add, because the Add handler
 * reads the selected item. Add checks the name, which may hold only ASCII letters, digits and
 * spaces. It then passes the name and the selected counter type to every subscriber of the
 * AddUserDefinedEMF event and closes the dialog. F1 help is routed to one driver help topic on
 * every platform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Agilent.Analytical.WS7890.Client;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace {
   public class AddUserDefEMFUI : System.Windows.Forms.Form {

      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Label Name_label;
      private System.Windows.Forms.TextBox EMFNameText;
      private System.Windows.Forms.Label Primary_EMF_label;
      private System.Windows.Forms.Button AddButton;
      private System.Windows.Forms.Button CancleButton;
      private System.Windows.Forms.ComboBox PrimaryEMFListBox;
      private System.Windows.Forms.Label labelAllowedCharacters;

      private Dictionary<int, EMF_PRIMARY_COUNTER_TYPE> m_Dict;

      /// <summary>
      /// Backing delegate for the AddUserDefinedEMF event; it stays null until something
      /// subscribes.
      /// </summary>
      private AddUserDefinedEMFDelg AddUserDefinedEMFDelgHandler;

      /// <summary>
      /// Disposes the designer's component container only when called from Dispose(), not from a
      /// finalizer, then lets the base form release its controls.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddUserDefEMFUI));
         this.Name_label = new System.Windows.Forms.Label();
         this.EMFNameText = new System.Windows.Forms.TextBox();
         this.Primary_EMF_label = new System.Windows.Forms.Label();
         this.AddButton = new System.Windows.Forms.Button();
         this.CancleButton = new System.Windows.Forms.Button();
         this.PrimaryEMFListBox = new System.Windows.Forms.ComboBox();
         this.labelAllowedCharacters = new System.Windows.Forms.Label();
         this.SuspendLayout();
         // 
         // Name_label
         // 
         resources.ApplyResources(this.Name_label, "Name_label");
         this.Name_label.Name = "Name_label";
         // 
         // EMFNameText
         // 
         resources.ApplyResources(this.EMFNameText, "EMFNameText");
         this.EMFNameText.Name = "EMFNameText";
         // 
         // Primary_EMF_label
         // 
         resources.ApplyResources(this.Primary_EMF_label, "Primary_EMF_label");
         this.Primary_EMF_label.Name = "Primary_EMF_label";
         // 
         // AddButton
         // 
         resources.ApplyResources(this.AddButton, "AddButton");
         this.AddButton.Name = "AddButton";
         this.AddButton.UseVisualStyleBackColor = true;
         this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
         // 
         // CancleButton
         // 
         resources.ApplyResources(this.CancleButton, "CancleButton");
         this.CancleButton.Name = "CancleButton";
         this.CancleButton.UseVisualStyleBackColor = true;
         this.CancleButton.Click += new System.EventHandler(this.CancleButton_Click);
         // 
         // PrimaryEMFListBox
         // 
         this.PrimaryEMFListBox.FormattingEnabled = true;
         resources.ApplyResources(this.PrimaryEMFListBox, "PrimaryEMFListBox");
         this.PrimaryEMFListBox.Name = "PrimaryEMFListBox";
         // 
         // labelAllowedCharacters
         // 
         resources.ApplyResources(this.labelAllowedCharacters, "labelAllowedCharacters");
         this.labelAllowedCharacters.Name = "labelAllowedCharacters";
         // 
         // AddUserDefEMFUI
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ControlBox = false;
         this.Controls.Add(this.labelAllowedCharacters);
         this.Controls.Add(this.PrimaryEMFListBox);
         this.Controls.Add(this.CancleButton);
         this.Controls.Add(this.AddButton);
         this.Controls.Add(this.Primary_EMF_label);
         this.Controls.Add(this.EMFNameText);
         this.Controls.Add(this.Name_label);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.Name = "AddUserDefEMFUI";
         this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AddUserDefEMFUI_HelpRequested);
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion

      /// <summary>
      /// The primary counter list is empty after construction until SetupUI runs.
      /// </summary>
      public AddUserDefEMFUI() {
         InitializeComponent();
      }

      #region public methods
      /// <summary>
      /// Clearing first means a second call rebuilds the list instead of appending duplicates. Each
      /// item wraps one EMF_PRIMARY_COUNTER_TYPE, and the order of the Add calls is the order the
      /// user sees: 32 entries normally, 36 with the extra valves.
      /// </summary>
      public void SetupUI(GC_Configuration config) {
         PrimaryEMFListBox.Items.Clear();

         PrimaryCntrList runCounter = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Run_Counter);
         PrimaryEMFListBox.Items.Add(runCounter);

         PrimaryCntrList backDetector = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Back_Detector_Counter);
         PrimaryEMFListBox.Items.Add(backDetector);

         PrimaryCntrList backInlet = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Back_Inlet_Counter);
         PrimaryEMFListBox.Items.Add(backInlet);

         PrimaryCntrList backInletCryo = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Back_Inlet_Cryo_Cycles);
         PrimaryEMFListBox.Items.Add(backInletCryo);

         PrimaryCntrList column1 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Column1_Counter);
         PrimaryEMFListBox.Items.Add(column1);

         PrimaryCntrList column2 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Column2_Counter);
         PrimaryEMFListBox.Items.Add(column2);

         PrimaryCntrList column3 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Column3_Counter);
         PrimaryEMFListBox.Items.Add(column3);

         PrimaryCntrList column4 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Column4_Counter);
         PrimaryEMFListBox.Items.Add(column4);

         PrimaryCntrList column5 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Column5_Counter);
         PrimaryEMFListBox.Items.Add(column5);

         PrimaryCntrList column6 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Column6_Counter);
         PrimaryEMFListBox.Items.Add(column6);

         PrimaryCntrList fourthDetector = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Fourth_Detector_Counter);
         PrimaryEMFListBox.Items.Add(fourthDetector);

         PrimaryCntrList frontDetector = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Front_Detector_Counter);
         PrimaryEMFListBox.Items.Add(frontDetector);

         PrimaryCntrList frontInlet = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Front_Inlet_Counter);
         PrimaryEMFListBox.Items.Add(frontInlet);

         PrimaryCntrList frontInletCryo = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Front_Inlet_Cryo_Cycles);
         PrimaryEMFListBox.Items.Add(frontInletCryo);

         PrimaryCntrList gsv1 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.GSV_1_Counter);
         PrimaryEMFListBox.Items.Add(gsv1);

         PrimaryCntrList gsv2 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.GSV_2_Counter);
         PrimaryEMFListBox.Items.Add(gsv2);

         PrimaryCntrList ovenCryo = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Oven_Cryo_Cycles);
         PrimaryEMFListBox.Items.Add(ovenCryo);

         PrimaryCntrList thirdDetector = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Third_Detector_Counter);
         PrimaryEMFListBox.Items.Add(thirdDetector);

         PrimaryCntrList valve1 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve1_Counter);
         PrimaryEMFListBox.Items.Add(valve1);

         PrimaryCntrList valve2 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve2_Counter);
         PrimaryEMFListBox.Items.Add(valve2);

         PrimaryCntrList valve3 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve3_Counter);
         PrimaryEMFListBox.Items.Add(valve3);

         PrimaryCntrList valve4 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve4_Counter);
         PrimaryEMFListBox.Items.Add(valve4);

         PrimaryCntrList valve5 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve5_Counter);
         PrimaryEMFListBox.Items.Add(valve5);

         PrimaryCntrList valve6 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve6_Counter);
         PrimaryEMFListBox.Items.Add(valve6);

         PrimaryCntrList valve7 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve7_Counter);
         PrimaryEMFListBox.Items.Add(valve7);

         PrimaryCntrList valve8 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve8_Counter);
         PrimaryEMFListBox.Items.Add(valve8);

         // Valves 9 to 12 are offered only when the configuration is present, its BaxterConfigured
         // flag is marked as specified, and that flag is true. A null config or an unspecified
         // flag leaves them out.
         if(config != null && config.Fixed.BaxterConfiguredSpecified && config.Fixed.BaxterConfigured)
         {
            PrimaryCntrList valve9= new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve9_Counter);
            PrimaryEMFListBox.Items.Add(valve9);

            PrimaryCntrList valve10 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve10_Counter);
            PrimaryEMFListBox.Items.Add(valve10);

            PrimaryCntrList valve11 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve11_Counter);
            PrimaryEMFListBox.Items.Add(valve11);

            PrimaryCntrList valve12 = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Valve12_Counter);
            PrimaryEMFListBox.Items.Add(valve12);
         }

         PrimaryCntrList frontInjector = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Front_Injector_Counter);
         PrimaryEMFListBox.Items.Add(frontInjector);

         PrimaryCntrList backInjector = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Back_Injector_Counter);
         PrimaryEMFListBox.Items.Add(backInjector);

         PrimaryCntrList frontHeadspaceRuns = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Front_Headspace_Run_Counter);
         PrimaryEMFListBox.Items.Add(frontHeadspaceRuns);

         PrimaryCntrList frontHeadspaceOnTime = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Front_Headspace_Total_On_Time);
         PrimaryEMFListBox.Items.Add(frontHeadspaceOnTime);

         PrimaryCntrList backHeadspaceRuns = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Back_Headspace_Run_Counter);
         PrimaryEMFListBox.Items.Add(backHeadspaceRuns);

         PrimaryCntrList backHeadspaceOnTime = new PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE.Back_Headspace_Total_On_Time);
         PrimaryEMFListBox.Items.Add(backHeadspaceOnTime);

         // Index 1 preselects the second entry, Back_Detector_Counter, not Run_Counter at index 0.
         PrimaryEMFListBox.SelectedIndex = 1;
      }

      /// <summary>
      /// Returns true, meaning rejected, for a null or empty name or for any character outside the
      /// allowed set. For example, "Pump 2" passes, while "Pump-2" stops at '-' and returns true. A
      /// name made only of spaces passes.
      /// </summary>
      private bool NameContainsInvalidCharacters(string name)
      {
          string allowedList = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789 ";

          if (string.IsNullOrEmpty(name))
              return true;

          for (int i = 0; i < name.Length; i++)
          {
              // Membership is tested one character at a time and is case-sensitive, so accented
              // letters, punctuation and tabs are all rejected.
              if (allowedList.Contains(name[i]) == false)
                  return true;
          }

          return false;
      }
      #endregion

      #region event handlers
      private void AddButton_Click(object sender, EventArgs e) {
          // An empty name also lands here, because the check treats empty as invalid, so the user
          // sees the error box and the dialog stays open for editing.
          if (NameContainsInvalidCharacters(EMFNameText.Text))
          {
              MessageBox.Show(EMFUtility.EMF_Name_Error, EMFUtility.UserDefinedEMF, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
              return;
          }

         if (!string.IsNullOrEmpty(EMFNameText.Text)) {
            PrimaryCntrList pc = (PrimaryCntrList) PrimaryEMFListBox.SelectedItem;
            // The wait cursor covers the subscribers' synchronous work and is switched off again
            // before closing.
            this.UseWaitCursor = true;

            // With no subscriber the dialog still closes, and nothing is added.
            if (AddUserDefinedEMFDelgHandler != null)
               this.AddUserDefinedEMFDelgHandler(EMFNameText.Text, pc.PrimaryEMF);

            this.UseWaitCursor = false;
            // The form closes only after a name passes the check; cancelling is the other way out.
            this.Close();
         }
      }

      /// <summary>
      /// Closes without raising AddUserDefinedEMF, so nothing is added.
      /// </summary>
      private void CancleButton_Click(object sender, EventArgs e) {
         this.Close();
      }

      /// <summary>
      /// Custom accessors keep subscribers in the private delegate field, which AddButton_Click
      /// checks for null before invoking.
      /// </summary>
      public event AddUserDefinedEMFDelg AddUserDefinedEMF
      {
         add
         {
            AddUserDefinedEMFDelgHandler += value;
         }
         remove
         {
            AddUserDefinedEMFDelgHandler -= value;
         }
      }

      /// <summary>
      /// Shows the driver help page for adding a user-defined EMF, whichever control had focus when
      /// help was asked for.
      /// </summary>
      private void AddUserDefEMFUI_HelpRequested(object sender, HelpEventArgs hlpevent) {
         Agilent.Analytical.GC7890.HelpInfo.ShowDriverHelp("EMF/Add_a_new_user_defined_EMF.htm");
      }

      // Mono raises HelpRequested on the focused control alone; Windows passes it up to this screen.
      protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
         // F1 is intercepted only when the runtime reports a Unix platform, and a help request is
         // raised for this form at the current mouse position. Returning true marks the key as
         // handled, so it is not processed again. All other keys, and F1 elsewhere, take the
         // normal path.
         if (keyData == Keys.F1 && Environment.OSVersion.Platform == PlatformID.Unix) {
            OnHelpRequested(new HelpEventArgs(MousePosition));
            return true;
         }
         return base.ProcessCmdKey(ref msg, keyData);
      }
      #endregion
   }
}
