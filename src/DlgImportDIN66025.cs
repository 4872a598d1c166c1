/*
 * Hosts one SimpleFileDin66025Control in a fixed-size dialog with an OK button and a help button.
 * The caller passes help settings to the constructor, shows the form, and reads or sets the
 * options through the DIN66025 property. The help button opens help using those same settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace De.Selmerex.Din66025
{
	/// <summary>
	/// Zusammenfassung für DlgImportDIN66025.
	/// </summary>
	public class DlgImportDIN66025 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private De.Selmerex.Din66025.SimpleFileDin66025Control fileDin66025Control;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonHelp;
		private De.Selmerex.Din66025.SimpleFileDin66025Control fileDin66025ControlImport;
		private De.Selmerex.Din66025.SimpleFileDin66025Control fileDin66025Control1;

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

		#region Vom Windows For-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgImportDIN66025));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.fileDin66025Control = new De.Selmerex.Din66025.SimpleFileDin66025Control();
			this.fileDin66025ControlImport = new De.Selmerex.Din66025.SimpleFileDin66025Control();
			this.fileDin66025Control1 = new De.Selmerex.Din66025.SimpleFileDin66025Control();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// fileDin66025Control
			// 
			this.fileDin66025Control.ArcSolution = ((byte)(0));
			this.fileDin66025Control.G0203Relativ = false;
			resources.ApplyResources(this.fileDin66025Control, "fileDin66025Control");
			this.fileDin66025Control.Name = "fileDin66025Control";
			this.fileDin66025Control.ViewProperties = false;
			// 
			// fileDin66025ControlImport
			// 
			this.fileDin66025ControlImport.ArcSolution = ((byte)(0));
			this.fileDin66025ControlImport.G0203Relativ = false;
			resources.ApplyResources(this.fileDin66025ControlImport, "fileDin66025ControlImport");
			this.fileDin66025ControlImport.Name = "fileDin66025ControlImport";
			this.fileDin66025ControlImport.ViewProperties = false;
			// 
			// fileDin66025Control1
			// 
			this.fileDin66025Control1.ArcSolution = ((byte)(0));
			this.fileDin66025Control1.G0203Relativ = false;
			resources.ApplyResources(this.fileDin66025Control1, "fileDin66025Control1");
			this.fileDin66025Control1.Name = "fileDin66025Control1";
			this.fileDin66025Control1.ViewProperties = false;
			// 
			// DlgImportDIN66025
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.fileDin66025Control);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgImportDIN66025";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Kept from the constructor only so buttonHelp_Click can pass it to the help viewer.
		/// </summary>
		private De.Selmerex.Help.HelpSettings myHelpSettings;
		public DlgImportDIN66025(De.Selmerex.Help.HelpSettings aHelpSettings)
		{
			InitializeComponent();
			myHelpSettings = aHelpSettings;
		}
		public SimpleFileDin66025Control DIN66025
		{
			get
			{
				// Hands out the live control, so reads and writes act directly on what the dialog
				// shows.
				return fileDin66025Control;
			}
		}
		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			// Any failure while creating or showing help is swallowed, so the dialog stays open
			// and usable.
			try
			{
				De.Selmerex.Help.CHM aCHM = new De.Selmerex.Help.CHM();
				aCHM.Show(myHelpSettings,this);
			}
			catch
			{
			}
		}
	}
}
