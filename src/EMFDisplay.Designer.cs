namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    partial class EMFDisplay
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EMFDisplay));
            this.EMFName = new System.Windows.Forms.Label();
            this.HideCtrl = new System.Windows.Forms.Button();
            this.DetailGrpBx = new System.Windows.Forms.GroupBox();
            this.FollowEMFName = new System.Windows.Forms.Label();
            this.LoadDefaultsLink = new System.Windows.Forms.LinkLabel();
            this.RemoveEMFLinkLabel = new System.Windows.Forms.LinkLabel();
            this.Hide_ChkBx = new System.Windows.Forms.CheckBox();
            this.ResetEMFBtn = new System.Windows.Forms.Button();
            this.WarningGrpBxLbl = new System.Windows.Forms.GroupBox();
            this.WarningNotSpecifiedLbl = new System.Windows.Forms.Label();
            this.ErrorGrpBxLbl = new System.Windows.Forms.GroupBox();
            this.ErrorNotSpecifiedLbl = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.EMFValueLabel = new System.Windows.Forms.Label();
            this.EMF_Unit_label = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.EMFValueProgressBar = new EMFProgressBar();
            this.DetailGrpBx.SuspendLayout();
            this.WarningGrpBxLbl.SuspendLayout();
            this.ErrorGrpBxLbl.SuspendLayout();
            this.SuspendLayout();
            // 
            // EMFName
            // 
            resources.ApplyResources(this.EMFName, "EMFName");
            this.EMFName.Name = "EMFName";
            // 
            // HideCtrl
            // 
            resources.ApplyResources(this.HideCtrl, "HideCtrl");
            this.HideCtrl.Name = "HideCtrl";
            this.HideCtrl.UseVisualStyleBackColor = true;
            this.HideCtrl.Click += new System.EventHandler(this.HideCtrl_Click);
            // 
            // DetailGrpBx
            // 
            this.DetailGrpBx.Controls.Add(this.FollowEMFName);
            this.DetailGrpBx.Controls.Add(this.LoadDefaultsLink);
            this.DetailGrpBx.Controls.Add(this.RemoveEMFLinkLabel);
            this.DetailGrpBx.Controls.Add(this.Hide_ChkBx);
            this.DetailGrpBx.Controls.Add(this.ResetEMFBtn);
            this.DetailGrpBx.Controls.Add(this.WarningGrpBxLbl);
            this.DetailGrpBx.Controls.Add(this.ErrorGrpBxLbl);
            this.DetailGrpBx.ForeColor = System.Drawing.SystemColors.InfoText;
            resources.ApplyResources(this.DetailGrpBx, "DetailGrpBx");
            this.DetailGrpBx.Name = "DetailGrpBx";
            this.DetailGrpBx.TabStop = false;
            // 
            // FollowEMFName
            // 
            resources.ApplyResources(this.FollowEMFName, "FollowEMFName");
            this.FollowEMFName.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FollowEMFName.Name = "FollowEMFName";
            // 
            // LoadDefaultsLink
            // 
            resources.ApplyResources(this.LoadDefaultsLink, "LoadDefaultsLink");
            this.LoadDefaultsLink.Name = "LoadDefaultsLink";
            this.LoadDefaultsLink.TabStop = true;
            this.LoadDefaultsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LoadDefaultsLink_LinkClicked);
            // 
            // RemoveEMFLinkLabel
            // 
            resources.ApplyResources(this.RemoveEMFLinkLabel, "RemoveEMFLinkLabel");
            this.RemoveEMFLinkLabel.Name = "RemoveEMFLinkLabel";
            this.RemoveEMFLinkLabel.TabStop = true;
            this.RemoveEMFLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.RemoveEMFLinkLabel_LinkClicked);
            // 
            // Hide_ChkBx
            // 
            resources.ApplyResources(this.Hide_ChkBx, "Hide_ChkBx");
            this.Hide_ChkBx.ForeColor = System.Drawing.SystemColors.InfoText;
            this.Hide_ChkBx.Name = "Hide_ChkBx";
            this.Hide_ChkBx.UseVisualStyleBackColor = true;
            this.Hide_ChkBx.CheckedChanged += new System.EventHandler(this.Hide_ChkBx_CheckedChanged);
            // 
            // ResetEMFBtn
            // 
            resources.ApplyResources(this.ResetEMFBtn, "ResetEMFBtn");
            this.ResetEMFBtn.ForeColor = System.Drawing.SystemColors.InfoText;
            this.ResetEMFBtn.Name = "ResetEMFBtn";
            this.ResetEMFBtn.UseVisualStyleBackColor = true;
            this.ResetEMFBtn.Click += new System.EventHandler(this.ResetEMFBtn_Click);
            // 
            // WarningGrpBxLbl
            // 
            resources.ApplyResources(this.WarningGrpBxLbl, "WarningGrpBxLbl");
            this.WarningGrpBxLbl.Controls.Add(this.WarningNotSpecifiedLbl);
            this.WarningGrpBxLbl.Name = "WarningGrpBxLbl";
            this.WarningGrpBxLbl.TabStop = false;
            // 
            // WarningNotSpecifiedLbl
            // 
            this.WarningNotSpecifiedLbl.ForeColor = System.Drawing.SystemColors.InfoText;
            resources.ApplyResources(this.WarningNotSpecifiedLbl, "WarningNotSpecifiedLbl");
            this.WarningNotSpecifiedLbl.Name = "WarningNotSpecifiedLbl";
            // 
            // ErrorGrpBxLbl
            // 
            resources.ApplyResources(this.ErrorGrpBxLbl, "ErrorGrpBxLbl");
            this.ErrorGrpBxLbl.Controls.Add(this.ErrorNotSpecifiedLbl);
            this.ErrorGrpBxLbl.Name = "ErrorGrpBxLbl";
            this.ErrorGrpBxLbl.TabStop = false;
            // 
            // ErrorNotSpecifiedLbl
            // 
            resources.ApplyResources(this.ErrorNotSpecifiedLbl, "ErrorNotSpecifiedLbl");
            this.ErrorNotSpecifiedLbl.ForeColor = System.Drawing.SystemColors.InfoText;
            this.ErrorNotSpecifiedLbl.Name = "ErrorNotSpecifiedLbl";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // EMFValueLabel
            // 
            resources.ApplyResources(this.EMFValueLabel, "EMFValueLabel");
            this.EMFValueLabel.Name = "EMFValueLabel";
            // 
            // EMF_Unit_label
            // 
            resources.ApplyResources(this.EMF_Unit_label, "EMF_Unit_label");
            this.EMF_Unit_label.Name = "EMF_Unit_label";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // EMFValueProgressBar
            // 
            this.EMFValueProgressBar.ErrorLimit = 0;
            resources.ApplyResources(this.EMFValueProgressBar, "EMFValueProgressBar");
            this.EMFValueProgressBar.Maximum = 0;
            this.EMFValueProgressBar.Name = "EMFValueProgressBar";
            this.EMFValueProgressBar.WarningLimit = 0;
            // 
            // EMFDisplay
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.EMF_Unit_label);
            this.Controls.Add(this.EMFValueLabel);
            this.Controls.Add(this.EMFValueProgressBar);
            this.Controls.Add(this.HideCtrl);
            this.Controls.Add(this.EMFName);
            this.Controls.Add(this.DetailGrpBx);
            this.Name = "EMFDisplay";
            this.DetailGrpBx.ResumeLayout(false);
            this.DetailGrpBx.PerformLayout();
            this.WarningGrpBxLbl.ResumeLayout(false);
            this.ErrorGrpBxLbl.ResumeLayout(false);
            this.ErrorGrpBxLbl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label EMFName;
        private System.Windows.Forms.Button HideCtrl;
        private System.Windows.Forms.GroupBox DetailGrpBx;
        private System.Windows.Forms.Button ResetEMFBtn;
        private System.Windows.Forms.GroupBox WarningGrpBxLbl;
        private System.Windows.Forms.GroupBox ErrorGrpBxLbl;
        private System.Windows.Forms.Label WarningNotSpecifiedLbl;
        private System.Windows.Forms.Label ErrorNotSpecifiedLbl;
        private System.Windows.Forms.CheckBox Hide_ChkBx;
        private System.Windows.Forms.LinkLabel RemoveEMFLinkLabel;
        private EMFProgressBar EMFValueProgressBar;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label EMFValueLabel;
        private System.Windows.Forms.Label EMF_Unit_label;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel LoadDefaultsLink;
        private System.Windows.Forms.Label FollowEMFName;
    }
}
