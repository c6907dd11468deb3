/*
 * Shows a fixed-size dialog with two display options, seeded from EMFUISettings when it opens and
 * written back only when OK is pressed. Cancel or closing the window leaves the saved values
 * untouched. F1 opens the driver's help page for display options.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    public class OptionsScreen : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox AbsoluteTSValue;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.CheckBox SingleTabDisplay;
        private System.Windows.Forms.Label WarningLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsScreen));
            this.panel1 = new System.Windows.Forms.Panel();
            this.WarningLabel = new System.Windows.Forms.Label();
            this.SingleTabDisplay = new System.Windows.Forms.CheckBox();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OkButton = new System.Windows.Forms.Button();
            this.AbsoluteTSValue = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.WarningLabel);
            this.panel1.Controls.Add(this.SingleTabDisplay);
            this.panel1.Controls.Add(this.CancelButton);
            this.panel1.Controls.Add(this.OkButton);
            this.panel1.Controls.Add(this.AbsoluteTSValue);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // WarningLabel
            // 
            resources.ApplyResources(this.WarningLabel, "WarningLabel");
            this.WarningLabel.Name = "WarningLabel";
            // 
            // SingleTabDisplay
            // 
            resources.ApplyResources(this.SingleTabDisplay, "SingleTabDisplay");
            this.SingleTabDisplay.Name = "SingleTabDisplay";
            this.SingleTabDisplay.UseVisualStyleBackColor = true;
            // 
            // CancelButton
            // 
            resources.ApplyResources(this.CancelButton, "CancelButton");
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // OkButton
            // 
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // AbsoluteTSValue
            // 
            resources.ApplyResources(this.AbsoluteTSValue, "AbsoluteTSValue");
            this.AbsoluteTSValue.Name = "AbsoluteTSValue";
            this.AbsoluteTSValue.UseVisualStyleBackColor = true;
            // 
            // OptionsScreen
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsScreen";
            this.ShowIcon = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OptionsScreen_HelpRequested);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region constructor

        public OptionsScreen()
        {
            InitializeComponent();

            //set the default values.
            AbsoluteTSValue.Checked = EMFUISettings.ShowRemainingTime;
            // Checkboxes start from the stored values, so reopening the dialog shows what was last
            // saved.
            SingleTabDisplay.Checked = EMFUISettings.SingleTabDisplay;            
            this.WarningLabel.Text = EMFUtility.OptionsScreen_UserMessage1;
        }

        #endregion

        #region events
        private void OkButton_Click(object sender, EventArgs e)
        {
            // This is the only place values are saved, and each checkbox is written under its own
            // key before the form closes.
            EMFUISettings.SaveValue("ShowRemainingTimeForThreshold", AbsoluteTSValue.Checked);
            EMFUISettings.SaveValue("SingleTabDisplay", SingleTabDisplay.Checked);

            this.Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OptionsScreen_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            // The help topic path is relative to the driver help.
            Agilent.Analytical.GC7890.HelpInfo.ShowDriverHelp("EMF/Display_Options.htm");
        }

        // Mono raises HelpRequested on the focused control alone; Windows passes it up to this screen.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks F1 as handled so the base class does not process it again;
            // other keys, and F1 on other platforms, go to the base implementation.
            if (keyData == Keys.F1 && Environment.OSVersion.Platform == PlatformID.Unix)
            {
                OnHelpRequested(new HelpEventArgs(MousePosition));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }
}
