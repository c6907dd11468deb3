/*
 * Runs the dialog that collects free-text notes and a report choice before an EMF report is
 * printed. On OK, if a report option is checked, it copies the notes and all three option states
 * into static fields of EMFHelper, sets the flag that PrintReport returns and closes. Cancel or
 * Escape clears that flag and closes. Callers show the form, then read PrintReport and, when it is
 * true, the values left in EMFHelper. F1 opens the driver help page on every platform.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    internal class EMFNotes : Form
    {
        /// <summary>
        /// Set to true only after validated OK; Escape, Cancel and the title-bar close all leave it
        /// false, so PrintReport is false for them.
        /// </summary>
        private bool m_OkClicked;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TextBox txtNotes;
        private Button btnOk;
        private Button btnCancel;
        private GroupBox grpNotes;
        private GroupBox grpReportOptions;
        private RadioButton optionBoth;
        private RadioButton optionEMFUserAction;
        private RadioButton optionEMF;

        public EMFNotes()
        {
            InitializeComponent();
            // The radio buttons share one group box and so exclude each other; preselecting one
            // means OK normally passes validation.
            optionEMF.Checked = true;
            this.ActiveControl = txtNotes;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // EMFHelper is written only when a choice exists; otherwise a message box is shown and
            // the dialog stays open for another try.
            if (true == ValidateReportOptions())
            {
                EMFHelper.Notes = txtNotes.Text;
                EMFHelper.optionEMF = this.optionEMF.Checked;
                EMFHelper.optionEMFUserAction = this.optionEMFUserAction.Checked;
                // All three flags are copied; with one shared group, at most one of them is true.
                EMFHelper.optionBoth = this.optionBoth.Checked;
                m_OkClicked = true;
                this.Close();
            }
            else
            {
                MessageBox.Show(EMFPrintReport.Resource.ReportOptionNotSelected, EMFPrintReport.Resource.EMFReportTitle, MessageBoxButtons.OK);
            }
        }

        private bool ValidateReportOptions()
        {
            // Returns true as soon as any option is checked, for example optionEMFUserAction alone
            // passes on the second test; false only when none is checked.
            if (optionEMF.Checked == true)
                return true;
            else if (optionEMFUserAction.Checked == true)
                return true;
            else if (optionBoth.Checked == true)
                return true;
            return false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_OkClicked = false;
            this.Close();
        }

        private void EMFNotes_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpInfo.ShowDriverHelp("EMF/Printing_Notes.htm");
        }

        // Mono raises HelpRequested on the focused control alone; Windows passes it up to this screen.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // On Unix, F1 raises HelpRequested on the form itself and returns true so the key goes
            // no further; elsewhere the base handling lets the event reach EMFNotes_HelpRequested.
            if (keyData == Keys.F1 && Environment.OSVersion.Platform == PlatformID.Unix)
            {
                OnHelpRequested(new HelpEventArgs(MousePosition));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Properties

        public bool PrintReport
        {
            get
            {
                return m_OkClicked;
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EMFNotes));
            this.txtNotes = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpNotes = new System.Windows.Forms.GroupBox();
            this.grpReportOptions = new System.Windows.Forms.GroupBox();
            this.optionBoth = new System.Windows.Forms.RadioButton();
            this.optionEMFUserAction = new System.Windows.Forms.RadioButton();
            this.optionEMF = new System.Windows.Forms.RadioButton();
            this.grpNotes.SuspendLayout();
            this.grpReportOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtNotes
            // 
            resources.ApplyResources(this.txtNotes, "txtNotes");
            this.txtNotes.Name = "txtNotes";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpNotes
            // 
            this.grpNotes.Controls.Add(this.txtNotes);
            resources.ApplyResources(this.grpNotes, "grpNotes");
            this.grpNotes.Name = "grpNotes";
            this.grpNotes.TabStop = false;
            // 
            // grpReportOptions
            // 
            this.grpReportOptions.Controls.Add(this.optionBoth);
            this.grpReportOptions.Controls.Add(this.optionEMFUserAction);
            this.grpReportOptions.Controls.Add(this.optionEMF);
            resources.ApplyResources(this.grpReportOptions, "grpReportOptions");
            this.grpReportOptions.Name = "grpReportOptions";
            this.grpReportOptions.TabStop = false;
            // 
            // optionBoth
            // 
            resources.ApplyResources(this.optionBoth, "optionBoth");
            this.optionBoth.Name = "optionBoth";
            this.optionBoth.TabStop = true;
            this.optionBoth.UseVisualStyleBackColor = true;
            // 
            // optionEMFUserAction
            // 
            resources.ApplyResources(this.optionEMFUserAction, "optionEMFUserAction");
            this.optionEMFUserAction.Name = "optionEMFUserAction";
            this.optionEMFUserAction.TabStop = true;
            this.optionEMFUserAction.UseVisualStyleBackColor = true;
            // 
            // optionEMF
            // 
            resources.ApplyResources(this.optionEMF, "optionEMF");
            this.optionEMF.Name = "optionEMF";
            this.optionEMF.TabStop = true;
            this.optionEMF.UseVisualStyleBackColor = true;
            // 
            // EMFNotes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.grpReportOptions);
            this.Controls.Add(this.grpNotes);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.Name = "EMFNotes";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EMFNotes_HelpRequested);
            this.grpNotes.ResumeLayout(false);
            this.grpNotes.PerformLayout();
            this.grpReportOptions.ResumeLayout(false);
            this.grpReportOptions.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }

}
