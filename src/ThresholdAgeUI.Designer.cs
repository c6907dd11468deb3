namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    partial class ThresholdAgeUI
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThresholdAgeUI));
            this.TimeUnitlistbox = new System.Windows.Forms.ListBox();
            this.ThresholdEnable = new System.Windows.Forms.CheckBox();
            this.ExpiresOnLabel = new System.Windows.Forms.Label();
            this.DisplayDateTimeStampLabel = new System.Windows.Forms.Label();
            this.DaysCtrl = new System.Windows.Forms.NumericUpDown();
            this.set_button = new System.Windows.Forms.Button();
            this.add_button = new System.Windows.Forms.Button();
            this.RemainingTimeLabel = new System.Windows.Forms.Label();
            this.AbsoluteThrshldValue = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.DaysCtrl)).BeginInit();
            this.SuspendLayout();
            // 
            // TimeUnitlistbox
            // 
            resources.ApplyResources(this.TimeUnitlistbox, "TimeUnitlistbox");
            this.TimeUnitlistbox.FormattingEnabled = true;
            this.TimeUnitlistbox.Name = "TimeUnitlistbox";
            // 
            // ThresholdEnable
            // 
            resources.ApplyResources(this.ThresholdEnable, "ThresholdEnable");
            this.ThresholdEnable.Name = "ThresholdEnable";
            this.ThresholdEnable.UseVisualStyleBackColor = true;
            this.ThresholdEnable.CheckedChanged += new System.EventHandler(this.ThresholdEnable_CheckedChanged);
            // 
            // ExpiresOnLabel
            // 
            resources.ApplyResources(this.ExpiresOnLabel, "ExpiresOnLabel");
            this.ExpiresOnLabel.Name = "ExpiresOnLabel";
            // 
            // DisplayDateTimeStampLabel
            // 
            resources.ApplyResources(this.DisplayDateTimeStampLabel, "DisplayDateTimeStampLabel");
            this.DisplayDateTimeStampLabel.Name = "DisplayDateTimeStampLabel";
            // 
            // DaysCtrl
            // 
            resources.ApplyResources(this.DaysCtrl, "DaysCtrl");
            this.DaysCtrl.Maximum = new decimal(new int[] {
            3650,
            0,
            0,
            0});
            this.DaysCtrl.Name = "DaysCtrl";
            // 
            // set_button
            // 
            resources.ApplyResources(this.set_button, "set_button");
            this.set_button.Name = "set_button";
            this.set_button.UseVisualStyleBackColor = true;
            this.set_button.Click += new System.EventHandler(this.set_button_Click);
            // 
            // add_button
            // 
            resources.ApplyResources(this.add_button, "add_button");
            this.add_button.Name = "add_button";
            this.add_button.UseVisualStyleBackColor = true;
            this.add_button.Click += new System.EventHandler(this.add_button_Click);
            // 
            // RemainingTimeLabel
            // 
            resources.ApplyResources(this.RemainingTimeLabel, "RemainingTimeLabel");
            this.RemainingTimeLabel.Name = "RemainingTimeLabel";
            // 
            // AbsoluteThrshldValue
            // 
            resources.ApplyResources(this.AbsoluteThrshldValue, "AbsoluteThrshldValue");
            this.AbsoluteThrshldValue.Name = "AbsoluteThrshldValue";
            // 
            // ThresholdAgeUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AbsoluteThrshldValue);
            this.Controls.Add(this.RemainingTimeLabel);
            this.Controls.Add(this.add_button);
            this.Controls.Add(this.TimeUnitlistbox);
            this.Controls.Add(this.set_button);
            this.Controls.Add(this.DaysCtrl);
            this.Controls.Add(this.DisplayDateTimeStampLabel);
            this.Controls.Add(this.ExpiresOnLabel);
            this.Controls.Add(this.ThresholdEnable);
            this.Name = "ThresholdAgeUI";
            ((System.ComponentModel.ISupportInitialize)(this.DaysCtrl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox ThresholdEnable;
        private System.Windows.Forms.Label ExpiresOnLabel;
        private System.Windows.Forms.Label DisplayDateTimeStampLabel;
        private System.Windows.Forms.NumericUpDown DaysCtrl;
        private System.Windows.Forms.Button set_button;
        private System.Windows.Forms.ListBox TimeUnitlistbox;
        private System.Windows.Forms.Button add_button;
        private System.Windows.Forms.Label RemainingTimeLabel;
        private System.Windows.Forms.Label AbsoluteThrshldValue;
    }
}
