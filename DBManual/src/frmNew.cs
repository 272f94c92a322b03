/*
 * Lets the user pick a database kind and a template; on OK, CurrentAppSettings.CurrentProject is
 * replaced by a new Project built from both chosen names, while Cancel or Escape leave it
 * unchanged.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DBManual.Projects;
using DBManualConsole;

namespace DBManual
{
	/// <summary>
	/// File > New: makes the current project from the chosen database kind and template.
	/// </summary>
	public class frmNew : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblDatabaseType;
		private System.Windows.Forms.ComboBox cboDatabaseType;
		private System.Windows.Forms.Label lblTemplate;
		private System.Windows.Forms.ComboBox cboTemplate;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public frmNew()
		{
			InitializeComponent();
			// The database kinds are the names of the DatabaseTypes constants, as in the Provider
			// drop-down of the property grid.
			foreach (FieldInfo field in typeof(DBManual.Databases.DatabaseTypes).GetFields())
			{
				cboDatabaseType.Items.Add(field.Name);
			}
			// Index 0 needs at least one field; otherwise setting it throws
			// ArgumentOutOfRangeException.
			cboDatabaseType.SelectedIndex = 0;
			cboTemplate.SelectedIndex = 0;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblDatabaseType = new System.Windows.Forms.Label();
			this.cboDatabaseType = new System.Windows.Forms.ComboBox();
			this.lblTemplate = new System.Windows.Forms.Label();
			this.cboTemplate = new System.Windows.Forms.ComboBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDatabaseType
			// 
			this.lblDatabaseType.Location = new System.Drawing.Point(12, 15);
			this.lblDatabaseType.Name = "lblDatabaseType";
			this.lblDatabaseType.Size = new System.Drawing.Size(100, 20);
			this.lblDatabaseType.Text = "Database:";
			// 
			// cboDatabaseType
			// 
			this.cboDatabaseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDatabaseType.Location = new System.Drawing.Point(112, 12);
			this.cboDatabaseType.Name = "cboDatabaseType";
			this.cboDatabaseType.Size = new System.Drawing.Size(180, 21);
			this.cboDatabaseType.TabIndex = 0;
			// 
			// lblTemplate
			// 
			this.lblTemplate.Location = new System.Drawing.Point(12, 45);
			this.lblTemplate.Name = "lblTemplate";
			this.lblTemplate.Size = new System.Drawing.Size(100, 20);
			this.lblTemplate.Text = "Template:";
			// 
			// cboTemplate
			// 
			this.cboTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTemplate.Items.AddRange(new object[] {
																"Msdn",
																"Compiled Html Files"});
			this.cboTemplate.Location = new System.Drawing.Point(112, 42);
			this.cboTemplate.Name = "cboTemplate";
			this.cboTemplate.Size = new System.Drawing.Size(180, 21);
			this.cboTemplate.TabIndex = 1;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(136, 80);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(217, 80);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmNew
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(304, 115);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblDatabaseType,
																		  this.cboDatabaseType,
																		  this.lblTemplate,
																		  this.cboTemplate,
																		  this.btnOk,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmNew";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New project";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// DropDownList allows no typed text, so both Text values are item names; the form
			// closes with OK after this handler.
			CurrentAppSettings.CurrentProject = new Project(cboDatabaseType.Text, cboTemplate.Text);
		}
	}
}
