/*
 * Fixed-size About dialog whose title and text come from Globals.My.App when it loads. OK is both
 * the accept and the cancel button, so Enter and Escape both close it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VocaBoek
{
    public class frm_About : Form
    {
        private Label lbl_About;
        private Button btn_OK;

        public frm_About()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbl_About = new Label();
            this.btn_OK = new Button();
            this.SuspendLayout();
            // 
            // lbl_About
            // 
            this.lbl_About.Location = new Point(20, 20);
            this.lbl_About.Name = "lbl_About";
            this.lbl_About.Size = new Size(420, 150);
            this.lbl_About.TabIndex = 0;
            // 
            // btn_OK
            // 
            this.btn_OK.DialogResult = DialogResult.OK;
            this.btn_OK.Location = new Point(340, 180);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new Size(100, 30);
            this.btn_OK.TabIndex = 1;
            this.btn_OK.Text = "OK";
            // 
            // frm_About
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_OK;
            this.ClientSize = new Size(460, 225);
            this.Controls.Add(this.lbl_About);
            this.Controls.Add(this.btn_OK);
            this.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_About";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "A propos...";
            this.Load += new EventHandler(this.frm_About_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the text at load time with one value per line and a blank line before the
        /// description.
        /// </summary>
        private void frm_About_Load(object sender, EventArgs e)
        {
            this.Text = "A propos de " + Globals.My.App.Name;
            lbl_About.Text = Globals.My.App.Name + Environment.NewLine +
                             "Version : " + Globals.My.App.Version + Environment.NewLine +
                             Globals.My.App.Copyright + Environment.NewLine +
                             Globals.My.App.Company + Environment.NewLine + Environment.NewLine +
                             Globals.My.App.Description + Environment.NewLine +
                             "Framework : " + Globals.My.App.Framework;
        }
    }
}
