namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    partial class ThresholdCounterUI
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThresholdCounterUI));
            this.ThresholdEnable = new System.Windows.Forms.CheckBox();
            this.ThresholdValueText = new System.Windows.Forms.TextBox();
            this.setThresholdBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ThresholdEnable
            // 
            resources.ApplyResources(this.ThresholdEnable, "ThresholdEnable");
            this.ThresholdEnable.Name = "ThresholdEnable";
            this.ThresholdEnable.UseVisualStyleBackColor = true;
            this.ThresholdEnable.CheckedChanged += new System.EventHandler(this.ThresholdEnable_CheckedChanged);
            // 
            // ThresholdValueText
            // 
            resources.ApplyResources(this.ThresholdValueText, "ThresholdValueText");
            this.ThresholdValueText.Name = "ThresholdValueText";
            // 
            // setThresholdBtn
            // 
            resources.ApplyResources(this.setThresholdBtn, "setThresholdBtn");
            this.setThresholdBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.setThresholdBtn.Name = "setThresholdBtn";
            this.setThresholdBtn.UseVisualStyleBackColor = true;
            this.setThresholdBtn.Click += new System.EventHandler(this.setThresholdBtn_Click);
            // 
            // ThresholdCounterUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.ThresholdValueText);
            this.Controls.Add(this.setThresholdBtn);
            this.Controls.Add(this.ThresholdEnable);
            this.Name = "ThresholdCounterUI";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox ThresholdEnable;
        private System.Windows.Forms.TextBox ThresholdValueText;
        private System.Windows.Forms.Button setThresholdBtn;
    }
}
