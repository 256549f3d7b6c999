/*
 * Shows the insert, update and delete command text produced by a GBuilder in three read-only tabs.
 * The builder is only stored at construction; the commands are requested when the form loads, and
 * OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PelroLio.Data;

namespace PelroLio.WinQry
{
	public class ProbeCmdDlg : System.Windows.Forms.Form
	{
        private System.Windows.Forms.TabPage PAGE_INSERT;
        private System.Windows.Forms.Panel PANEL_TOP;
        private System.Windows.Forms.Button BTN_OK;
        private System.Windows.Forms.TabPage PAGE_UPDATE;
        private System.Windows.Forms.Panel PANEL_BOTTOM;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox TEXTBOX_UPDATE;
        private System.Windows.Forms.TabPage PAGE_DELETE;
        private System.Windows.Forms.TextBox TEXTBOX_DELETE;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TEXTBOX_INSERT;
        private System.Windows.Forms.TabControl TABCONTROL;
		
		/// <summary>
		/// May be null, in which case the load handler does nothing and all three tabs stay empty.
		/// </summary>
		private GBuilder myBuilder;

		public ProbeCmdDlg(GBuilder builder)
		{
			InitializeComponent();
			
			myBuilder = builder;
		}

		#region Windows Forms Designer generated code
		private void InitializeComponent() {
            this.TABCONTROL = new System.Windows.Forms.TabControl();
            this.TEXTBOX_INSERT = new System.Windows.Forms.TextBox();
            this.TEXTBOX_DELETE = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.PAGE_DELETE = new System.Windows.Forms.TabPage();
            this.TEXTBOX_UPDATE = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.PANEL_BOTTOM = new System.Windows.Forms.Panel();
            this.PAGE_UPDATE = new System.Windows.Forms.TabPage();
            this.BTN_OK = new System.Windows.Forms.Button();
            this.PANEL_TOP = new System.Windows.Forms.Panel();
            this.PAGE_INSERT = new System.Windows.Forms.TabPage();
            this.TABCONTROL.SuspendLayout();
            this.PAGE_DELETE.SuspendLayout();
            this.panel3.SuspendLayout();
            this.PANEL_BOTTOM.SuspendLayout();
            this.PAGE_UPDATE.SuspendLayout();
            this.PANEL_TOP.SuspendLayout();
            this.PAGE_INSERT.SuspendLayout();
            this.SuspendLayout();
            // 
            // TABCONTROL
            // 
            this.TABCONTROL.Controls.Add(this.PAGE_INSERT);
            this.TABCONTROL.Controls.Add(this.PAGE_UPDATE);
            this.TABCONTROL.Controls.Add(this.PAGE_DELETE);
            this.TABCONTROL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TABCONTROL.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TABCONTROL.Location = new System.Drawing.Point(0, 0);
            this.TABCONTROL.Name = "TABCONTROL";
            this.TABCONTROL.SelectedIndex = 0;
            this.TABCONTROL.Size = new System.Drawing.Size(608, 226);
            this.TABCONTROL.TabIndex = 4;
            // 
            // TEXTBOX_INSERT
            // 
            this.TEXTBOX_INSERT.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.TEXTBOX_INSERT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TEXTBOX_INSERT.Location = new System.Drawing.Point(0, 0);
            this.TEXTBOX_INSERT.Multiline = true;
            this.TEXTBOX_INSERT.Name = "TEXTBOX_INSERT";
            this.TEXTBOX_INSERT.ReadOnly = true;
            this.TEXTBOX_INSERT.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TEXTBOX_INSERT.Size = new System.Drawing.Size(600, 196);
            this.TEXTBOX_INSERT.TabIndex = 1;
            this.TEXTBOX_INSERT.Text = "";
            // 
            // TEXTBOX_DELETE
            // 
            this.TEXTBOX_DELETE.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.TEXTBOX_DELETE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TEXTBOX_DELETE.Location = new System.Drawing.Point(0, 0);
            this.TEXTBOX_DELETE.Multiline = true;
            this.TEXTBOX_DELETE.Name = "TEXTBOX_DELETE";
            this.TEXTBOX_DELETE.ReadOnly = true;
            this.TEXTBOX_DELETE.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TEXTBOX_DELETE.Size = new System.Drawing.Size(600, 196);
            this.TEXTBOX_DELETE.TabIndex = 0;
            this.TEXTBOX_DELETE.Text = "";
            this.TEXTBOX_DELETE.TextChanged += new System.EventHandler(this.TEXTBOX_DELETETextChanged);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.label1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Location = new System.Drawing.Point(8, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(584, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "CommadBuilder : Commands";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PAGE_DELETE
            // 
            this.PAGE_DELETE.Controls.Add(this.TEXTBOX_DELETE);
            this.PAGE_DELETE.Location = new System.Drawing.Point(4, 26);
            this.PAGE_DELETE.Name = "PAGE_DELETE";
            this.PAGE_DELETE.Size = new System.Drawing.Size(600, 196);
            this.PAGE_DELETE.TabIndex = 2;
            this.PAGE_DELETE.Text = "Delete";
            this.PAGE_DELETE.Visible = false;
            // 
            // TEXTBOX_UPDATE
            // 
            this.TEXTBOX_UPDATE.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.TEXTBOX_UPDATE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TEXTBOX_UPDATE.Location = new System.Drawing.Point(0, 0);
            this.TEXTBOX_UPDATE.Multiline = true;
            this.TEXTBOX_UPDATE.Name = "TEXTBOX_UPDATE";
            this.TEXTBOX_UPDATE.ReadOnly = true;
            this.TEXTBOX_UPDATE.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TEXTBOX_UPDATE.Size = new System.Drawing.Size(600, 196);
            this.TEXTBOX_UPDATE.TabIndex = 0;
            this.TEXTBOX_UPDATE.Text = "";
            // 
            // panel3
            // 
            this.panel3.AutoScroll = true;
            this.panel3.Controls.Add(this.TABCONTROL);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 40);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(608, 226);
            this.panel3.TabIndex = 2;
            // 
            // PANEL_BOTTOM
            // 
            this.PANEL_BOTTOM.Controls.Add(this.BTN_OK);
            this.PANEL_BOTTOM.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PANEL_BOTTOM.Location = new System.Drawing.Point(0, 266);
            this.PANEL_BOTTOM.Name = "PANEL_BOTTOM";
            this.PANEL_BOTTOM.Size = new System.Drawing.Size(608, 88);
            this.PANEL_BOTTOM.TabIndex = 1;
            // 
            // PAGE_UPDATE
            // 
            this.PAGE_UPDATE.Controls.Add(this.TEXTBOX_UPDATE);
            this.PAGE_UPDATE.Location = new System.Drawing.Point(4, 26);
            this.PAGE_UPDATE.Name = "PAGE_UPDATE";
            this.PAGE_UPDATE.Size = new System.Drawing.Size(600, 196);
            this.PAGE_UPDATE.TabIndex = 1;
            this.PAGE_UPDATE.Text = "Update";
            this.PAGE_UPDATE.Visible = false;
            // 
            // BTN_OK
            // 
            this.BTN_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BTN_OK.Location = new System.Drawing.Point(264, 32);
            this.BTN_OK.Name = "BTN_OK";
            this.BTN_OK.TabIndex = 0;
            this.BTN_OK.Text = "&OK";
            // 
            // PANEL_TOP
            // 
            this.PANEL_TOP.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.PANEL_TOP.Controls.Add(this.label1);
            this.PANEL_TOP.Dock = System.Windows.Forms.DockStyle.Top;
            this.PANEL_TOP.Location = new System.Drawing.Point(0, 0);
            this.PANEL_TOP.Name = "PANEL_TOP";
            this.PANEL_TOP.Size = new System.Drawing.Size(608, 40);
            this.PANEL_TOP.TabIndex = 0;
            // 
            // PAGE_INSERT
            // 
            this.PAGE_INSERT.Controls.Add(this.TEXTBOX_INSERT);
            this.PAGE_INSERT.Location = new System.Drawing.Point(4, 26);
            this.PAGE_INSERT.Name = "PAGE_INSERT";
            this.PAGE_INSERT.Size = new System.Drawing.Size(600, 196);
            this.PAGE_INSERT.TabIndex = 0;
            this.PAGE_INSERT.Text = "Insert";
            // 
            // ProbeCmdDlg
            // 
            this.AcceptButton = this.BTN_OK;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
            this.ClientSize = new System.Drawing.Size(608, 354);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.PANEL_BOTTOM);
            this.Controls.Add(this.PANEL_TOP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProbeCmdDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Probe Update Commands";
            this.Load += new System.EventHandler(this.ProbeCmdDlgLoad);
            this.TABCONTROL.ResumeLayout(false);
            this.PAGE_DELETE.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.PANEL_BOTTOM.ResumeLayout(false);
            this.PAGE_UPDATE.ResumeLayout(false);
            this.PANEL_TOP.ResumeLayout(false);
            this.PAGE_INSERT.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void Button1Click(object sender, System.EventArgs e) {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The three calls share one try block, so a failure in one shows a single error and skips
        /// the remaining tabs, while tabs filled before it keep their text.
        /// </summary>
        private void ProbeCmdDlgLoad(object sender, System.EventArgs e) {
        
            if (myBuilder != null) {
                try {
                    ShowCmdText(TEXTBOX_INSERT, myBuilder.GetInsertCommand());
                    ShowCmdText(TEXTBOX_UPDATE, myBuilder.GetUpdateCommand());
                    ShowCmdText(TEXTBOX_DELETE, myBuilder.GetDeleteCommand());
                }
                catch {
                    Utils.ShowError("Could not probe Commands for this Query", "Exception");
                }
            }
        }

        /// <summary>
        /// A null command leaves the text box as it is, which is empty unless set earlier.
        /// </summary>
        private void ShowCmdText(Control control, GCommand command) {
            if (command != null)
                control.Text = command.CommandText;
        }

        private void Panel1Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
        
        }

        private void TEXTBOX_DELETETextChanged(object sender, System.EventArgs e) {
        
        }
		
	}
}
