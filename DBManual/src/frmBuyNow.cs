/*
 * Shows a fixed notice centred on screen whose text is set in InitializeComponent; Continue, also
 * the Enter key, closes it with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace DBManual
{
	/// <summary>
	/// The notice shown before the main window; the program goes on however it is closed.
	/// </summary>
	public class frmBuyNow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblBuyNow;
		private System.Windows.Forms.Button btnContinue;

		public frmBuyNow()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblBuyNow = new System.Windows.Forms.Label();
			this.btnContinue = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblBuyNow
			// 
			this.lblBuyNow.Location = new System.Drawing.Point(12, 12);
			this.lblBuyNow.Name = "lblBuyNow";
			this.lblBuyNow.Size = new System.Drawing.Size(330, 60);
			this.lblBuyNow.Text = "This is an evaluation version of DB Manual: only 50% of the documentation will be available. Visit www.product-site.example to buy the full version.";
			// 
			// btnContinue
			// 
			this.btnContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnContinue.Location = new System.Drawing.Point(267, 80);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.TabIndex = 0;
			this.btnContinue.Text = "Continue";
			// 
			// frmBuyNow
			// 
			this.AcceptButton = this.btnContinue;
			this.ClientSize = new System.Drawing.Size(354, 115);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblBuyNow,
																		  this.btnContinue});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBuyNow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DB Manual";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
