/*
 * Edits the help compiler path: the box is filled from CurrentAppSettings.ChmPath on opening and
 * written back only when OK is clicked; Cancel or Escape discard the edit.
 */
using System;
using System.Windows.Forms;
using DBManualConsole;

namespace DBManual
{
	/// <summary>
	/// Tools > Options: the path of the help compiler that builds Compiled Html Files.
	/// </summary>
	public class frmOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblChmPath;
		private System.Windows.Forms.TextBox txtChmPath;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public frmOptions()
		{
			InitializeComponent();
			txtChmPath.Text = CurrentAppSettings.ChmPath;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblChmPath = new System.Windows.Forms.Label();
			this.txtChmPath = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblChmPath
			// 
			this.lblChmPath.Location = new System.Drawing.Point(12, 15);
			this.lblChmPath.Name = "lblChmPath";
			this.lblChmPath.Size = new System.Drawing.Size(120, 20);
			this.lblChmPath.Text = "Help compiler (chm):";
			// 
			// txtChmPath
			// 
			this.txtChmPath.Location = new System.Drawing.Point(132, 12);
			this.txtChmPath.Name = "txtChmPath";
			this.txtChmPath.Size = new System.Drawing.Size(260, 20);
			this.txtChmPath.TabIndex = 0;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(236, 48);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(317, 48);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmOptions
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(404, 83);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblChmPath,
																		  this.txtChmPath,
																		  this.btnOk,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOptions";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Stores the text as typed, empty text included.
			CurrentAppSettings.ChmPath = txtChmPath.Text;
		}
	}
}
