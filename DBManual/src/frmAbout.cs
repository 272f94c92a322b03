/*
 * Shows a fixed-size About dialog whose OK button, also the Enter key, closes it with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace DBManual
{
	/// <summary>
	/// Help > About.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblAbout;
		private System.Windows.Forms.Button btnOk;

		public frmAbout()
		{
			InitializeComponent();
			// Needs InitializeComponent first, which creates lblAbout.
			lblAbout.Text = "DB Manual - V1.3" + Environment.NewLine + Environment.NewLine + "Copyright Northwind Labs";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblAbout = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblAbout
			// 
			this.lblAbout.Location = new System.Drawing.Point(12, 12);
			this.lblAbout.Name = "lblAbout";
			this.lblAbout.Size = new System.Drawing.Size(280, 70);
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(217, 90);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			// 
			// frmAbout
			// 
			this.AcceptButton = this.btnOk;
			this.ClientSize = new System.Drawing.Size(304, 125);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblAbout,
																		  this.btnOk});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About DB Manual";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
