/*
 * Shows one component as a captioned box: a group box whose caption is the component name holds a
 * flow layout panel. Callers reach that panel through EMFListLayout to fill it with items. The
 * panel keeps its scroll position when one of its children gets focus.
 */
using System;
using RapidControlIF;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
	public class EMFComponentPanel : System.Windows.Forms.UserControl
	{

		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox ComponentGrpBx;
        private NoAutoScrollFlowLayoutPanel EMFListFlowLayoutPanel;

        public EMFComponentPanel()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

        /// <summary>
        /// Reads and writes the group box caption, so it returns the last value set or the caption
        /// loaded from resources.
        /// </summary>
        public string ComponentName
        {
            get
            {
                return ComponentGrpBx.Text;
            }
            set
            {
                ComponentGrpBx.Text = value;
            }
        }

        public System.Windows.Forms.FlowLayoutPanel EMFListLayout
        {
            get
            {
                System.Windows.Forms.FlowLayoutPanel LobjEMFListFlowLayoutPanel = null;
                try
                {
                    // Looks the panel up by Name among the group box's direct children. A missing
                    // name yields null, and a control of another type throws InvalidCastException,
                    // which is turned into null, so callers must check for null. Changing the Name
                    // set in InitializeComponent makes this return null.
                    LobjEMFListFlowLayoutPanel = (System.Windows.Forms.FlowLayoutPanel)ComponentGrpBx.Controls["EMFListFlowLayoutPanel"];
                }
                catch (InvalidCastException)
                {
                    LobjEMFListFlowLayoutPanel = null;
                }

                return LobjEMFListFlowLayoutPanel;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EMFComponentPanel));
            this.ComponentGrpBx = new System.Windows.Forms.GroupBox();
            this.EMFListFlowLayoutPanel = new Agilent.Analytical.GC7890.Driver.EMFNameSpace.NoAutoScrollFlowLayoutPanel();
            this.ComponentGrpBx.SuspendLayout();
            this.SuspendLayout();
            // 
            // ComponentGrpBx
            // 
            resources.ApplyResources(this.ComponentGrpBx, "ComponentGrpBx");
            this.ComponentGrpBx.Controls.Add(this.EMFListFlowLayoutPanel);
            this.ComponentGrpBx.Name = "ComponentGrpBx";
            this.ComponentGrpBx.TabStop = false;
            // 
            // EMFListFlowLayoutPanel
            // 
            resources.ApplyResources(this.EMFListFlowLayoutPanel, "EMFListFlowLayoutPanel");
            this.EMFListFlowLayoutPanel.Name = "EMFListFlowLayoutPanel";
            // 
            // EMFComponentPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ComponentGrpBx);
            this.Name = "EMFComponentPanel";
            this.ComponentGrpBx.ResumeLayout(false);
            this.ComponentGrpBx.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}

    public class NoAutoScrollFlowLayoutPanel : FlowLayoutPanel
    {
        /// <summary>
        /// Returning the current AutoScrollPosition leaves the scroll offset unchanged, so focusing
        /// a partly hidden item does not jump the list away from where the user scrolled it.
        /// </summary>
        protected override System.Drawing.Point ScrollToControl(System.Windows.Forms.Control PobjActiveControl)
        {
            return this.AutoScrollPosition;
        }
    }

}
