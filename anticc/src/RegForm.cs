/*
 * Builds a fixed-size, centred dialog with one red label reporting the unregistered state; the
 * main window's registration button shows it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace anticcfirewall
{
	//注册信息窗口：没有注册服务，也没有注册码，本程序始终是未注册版
	public class RegForm : System.Windows.Forms.Form
	{
		//是否已注册：始终为未注册
		public static bool IsReg
		{
			get
			{
				return false;
			}
		}

		#region 窗口代码

		private System.ComponentModel.IContainer components = null;

		public RegForm()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// components stays null, as InitializeComponent never creates it.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private System.Windows.Forms.Label label_注册信息_注册状态;
		private void InitializeComponent()
		{
			this.label_注册信息_注册状态 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label_注册信息_注册状态
			// 
			this.label_注册信息_注册状态.ForeColor = System.Drawing.Color.Red;
			this.label_注册信息_注册状态.Location = new System.Drawing.Point(24, 24);
			this.label_注册信息_注册状态.Name = "label_注册信息_注册状态";
			this.label_注册信息_注册状态.Size = new System.Drawing.Size(240, 24);
			this.label_注册信息_注册状态.TabIndex = 0;
			this.label_注册信息_注册状态.Text = "本软件未注册。";
			// 
			// RegForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(288, 72);
			this.Controls.Add(this.label_注册信息_注册状态);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "注册信息";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
