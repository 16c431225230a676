/*
 * Dialog that edits the three export options kept in Globals.My: sort language, marked-only and a
 * text filter. The Load handler copies the stored values into the controls. Exporter writes them
 * back and closes with OK; Annuler closes with Cancel and leaves the stored values as they were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VocaBoek
{
    // Fichier > Exporter > Vers Excel... : the export options of Globals.My
    public class frm_Export_XLS : Form
    {
        private GroupBox grp_Langue;
        private RadioButton opt_Langue_FR;
        private RadioButton opt_Langue_NL;
        private GroupBox grp_Marque;
        private RadioButton opt_Marque_Tout;
        private RadioButton opt_Marque_Marqué;
        private Label lbl_Filtre;
        private TextBox txt_Filtre;
        private Button btn_OK;
        private Button btn_Cancel;

        public frm_Export_XLS()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.grp_Langue = new GroupBox();
            this.opt_Langue_FR = new RadioButton();
            this.opt_Langue_NL = new RadioButton();
            this.grp_Marque = new GroupBox();
            this.opt_Marque_Tout = new RadioButton();
            this.opt_Marque_Marqué = new RadioButton();
            this.lbl_Filtre = new Label();
            this.txt_Filtre = new TextBox();
            this.btn_OK = new Button();
            this.btn_Cancel = new Button();
            this.SuspendLayout();
            // 
            // grp_Langue
            // 
            this.grp_Langue.Controls.Add(this.opt_Langue_FR);
            this.grp_Langue.Controls.Add(this.opt_Langue_NL);
            this.grp_Langue.Location = new Point(20, 15);
            this.grp_Langue.Size = new Size(180, 90);
            this.grp_Langue.Text = "Trier par";
            this.opt_Langue_FR.Location = new Point(15, 25);
            this.opt_Langue_FR.Name = "opt_Langue_FR";
            this.opt_Langue_FR.Text = "FR";
            this.opt_Langue_NL.Location = new Point(15, 55);
            this.opt_Langue_NL.Name = "opt_Langue_NL";
            this.opt_Langue_NL.Text = "NL";
            // 
            // grp_Marque
            // 
            this.grp_Marque.Controls.Add(this.opt_Marque_Tout);
            this.grp_Marque.Controls.Add(this.opt_Marque_Marqué);
            this.grp_Marque.Location = new Point(220, 15);
            this.grp_Marque.Size = new Size(220, 90);
            this.grp_Marque.Text = "Mots";
            this.opt_Marque_Tout.Location = new Point(15, 25);
            this.opt_Marque_Tout.Name = "opt_Marque_Tout";
            this.opt_Marque_Tout.Size = new Size(190, 25);
            this.opt_Marque_Tout.Text = "Tous";
            this.opt_Marque_Marqué.Location = new Point(15, 55);
            this.opt_Marque_Marqué.Name = "opt_Marque_Marqué";
            this.opt_Marque_Marqué.Size = new Size(190, 25);
            this.opt_Marque_Marqué.Text = "Uniquement marqués";
            // 
            // lbl_Filtre, txt_Filtre
            // 
            this.lbl_Filtre.AutoSize = true;
            this.lbl_Filtre.Location = new Point(20, 120);
            this.lbl_Filtre.Text = "Contenant (vide pour tous) :";
            this.txt_Filtre.Location = new Point(20, 145);
            this.txt_Filtre.Name = "txt_Filtre";
            this.txt_Filtre.Size = new Size(420, 25);
            // 
            // btn_OK, btn_Cancel
            // 
            this.btn_OK.Location = new Point(234, 190);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new Size(100, 30);
            this.btn_OK.Text = "Exporter";
            this.btn_OK.Click += new EventHandler(this.btn_OK_Click);
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(340, 190);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(100, 30);
            this.btn_Cancel.Text = "Annuler";
            // 
            // frm_Export_XLS
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(460, 235);
            this.Controls.Add(this.grp_Langue);
            this.Controls.Add(this.grp_Marque);
            this.Controls.Add(this.lbl_Filtre);
            this.Controls.Add(this.txt_Filtre);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_Export_XLS";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Exporter vers Excel";
            this.Load += new EventHandler(this.frm_Export_XLS_Load);
            this.ResumeLayout(false);
        }

        private void frm_Export_XLS_Load(object sender, EventArgs e)
        {
            opt_Langue_NL.Checked = Globals.My.sExport_Options_Langue == "NL";
            opt_Langue_FR.Checked = !opt_Langue_NL.Checked;
            opt_Marque_Marqué.Checked = Globals.My.sExport_Options_Marque == "1";
            opt_Marque_Tout.Checked = !opt_Marque_Marqué.Checked;
            txt_Filtre.Text = Globals.My.sExport_Options_Filtre;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            Globals.My.sExport_Options_Langue = opt_Langue_NL.Checked ? "NL" : "FR";
            // Stored as "1" or "", the value Run_Excel.Export_Xls compares with "1".
            Globals.My.sExport_Options_Marque = opt_Marque_Marqué.Checked ? "1" : "";
            Globals.My.sExport_Options_Filtre = txt_Filtre.Text.Trim();
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
