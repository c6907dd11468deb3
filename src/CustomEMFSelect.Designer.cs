namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    partial class CustomEMFSelect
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomEMFSelect));
            this.EMFList = new System.Windows.Forms.CheckedListBox();
            this.Ok = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.selectAllChkBx = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // EMFList
            // 
            resources.ApplyResources(this.EMFList, "EMFList");
            this.EMFList.FormattingEnabled = true;
            this.EMFList.Name = "EMFList";
            // 
            // Ok
            // 
            resources.ApplyResources(this.Ok, "Ok");
            this.Ok.Name = "Ok";
            this.Ok.UseVisualStyleBackColor = true;
            this.Ok.Click += new System.EventHandler(this.Ok_Click);
            // 
            // Cancel
            // 
            resources.ApplyResources(this.Cancel, "Cancel");
            this.Cancel.Name = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // selectAllChkBx
            // 
            resources.ApplyResources(this.selectAllChkBx, "selectAllChkBx");
            this.selectAllChkBx.Name = "selectAllChkBx";
            this.selectAllChkBx.UseVisualStyleBackColor = true;
            this.selectAllChkBx.CheckedChanged += new System.EventHandler(this.selectAllChkBx_CheckedChanged);
            // 
            // CustomEMFSelect
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.selectAllChkBx);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Ok);
            this.Controls.Add(this.EMFList);
            this.MaximizeBox = false;
            this.Name = "CustomEMFSelect";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CustomEMFSelect_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckedListBox EMFList;
        private System.Windows.Forms.Button Ok;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox selectAllChkBx;
    }
}
