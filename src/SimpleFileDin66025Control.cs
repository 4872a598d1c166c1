/*
 * Groups the DIN 66025 import options in one user control. Each option is a property that reads or
 * writes its child control directly, with no stored copy: two check boxes become booleans, and a
 * four-entry drop-down list becomes a byte index.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace De.Selmerex.Din66025
{
	/// <summary>
	/// Zusammenfassung für SimpleFileDin66025Control.
	/// </summary>
	public class SimpleFileDin66025Control : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox checkBoxG0203Relativ;
		private System.Windows.Forms.ComboBox comboBoxDinCircle;
		private System.Windows.Forms.Label labelDinCircle;
		private LabelGradient.LabelGradient labelGradientDin66025;
		private CheckBox checkBoxView;

		public SimpleFileDin66025Control()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}
		public bool G0203Relativ
		{
			get
			{
				return checkBoxG0203Relativ.Checked;
			}
			set
			{
				checkBoxG0203Relativ.Checked = value;
			}
		}

		public bool ViewProperties
		{
			get
			{
				return this.checkBoxView.Checked;
			}
			set
			{
				checkBoxView.Checked = value;
			}
		}

		public byte ArcSolution
		{
			get
			{
				try
				{
					// Under checked, an empty selection (index -1) overflows the byte cast; the
					// catch turns that, or any other error, into 0.
					return checked((byte) comboBoxDinCircle.SelectedIndex);
				}
				catch
				{
					return 0;
				}
			}
			set
			{
				try
				{
					// Valid indices are 0 to 3 for the four items; a larger value such as 4 makes
					// the ComboBox throw, and the catch falls back to the first entry.
					comboBoxDinCircle.SelectedIndex = value;
				}
				catch
				{
					comboBoxDinCircle.SelectedIndex = 0;
				}
			}
		}
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleFileDin66025Control));
			this.checkBoxG0203Relativ = new System.Windows.Forms.CheckBox();
			this.comboBoxDinCircle = new System.Windows.Forms.ComboBox();
			this.labelDinCircle = new System.Windows.Forms.Label();
			this.checkBoxView = new System.Windows.Forms.CheckBox();
			this.labelGradientDin66025 = new LabelGradient.LabelGradient();
			this.SuspendLayout();
			// 
			// checkBoxG0203Relativ
			// 
			resources.ApplyResources(this.checkBoxG0203Relativ, "checkBoxG0203Relativ");
			this.checkBoxG0203Relativ.Name = "checkBoxG0203Relativ";
			// 
			// comboBoxDinCircle
			// 
			this.comboBoxDinCircle.DisplayMember = "1";
			this.comboBoxDinCircle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxDinCircle, "comboBoxDinCircle");
			this.comboBoxDinCircle.Items.AddRange(new object[] {
            resources.GetString("comboBoxDinCircle.Items"),
            resources.GetString("comboBoxDinCircle.Items1"),
            resources.GetString("comboBoxDinCircle.Items2"),
            resources.GetString("comboBoxDinCircle.Items3")});
			this.comboBoxDinCircle.Name = "comboBoxDinCircle";
			this.comboBoxDinCircle.ValueMember = "1";
			
			// 
			// labelDinCircle
			// 
			resources.ApplyResources(this.labelDinCircle, "labelDinCircle");
			this.labelDinCircle.Name = "labelDinCircle";
			// 
			// checkBoxView
			// 
			resources.ApplyResources(this.checkBoxView, "checkBoxView");
			this.checkBoxView.Name = "checkBoxView";
			this.checkBoxView.UseVisualStyleBackColor = true;
			// 
			// labelGradientDin66025
			// 
			this.labelGradientDin66025.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
			resources.ApplyResources(this.labelGradientDin66025, "labelGradientDin66025");
			this.labelGradientDin66025.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelGradientDin66025.GradientColorOne = System.Drawing.SystemColors.ActiveCaption;
			this.labelGradientDin66025.GradientColorTwo = System.Drawing.SystemColors.ActiveCaption;
			this.labelGradientDin66025.Name = "labelGradientDin66025";
			// 
			// SimpleFileDin66025Control
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkBoxView);
			this.Controls.Add(this.labelGradientDin66025);
			this.Controls.Add(this.labelDinCircle);
			this.Controls.Add(this.comboBoxDinCircle);
			this.Controls.Add(this.checkBoxG0203Relativ);
			this.Name = "SimpleFileDin66025Control";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
