/*
 * Serves two commands from one dialog, chosen on load by Globals.My.DataManagerType. In Data mode
 * it lists the database files of the db folder and, on OK, stores the pick in Globals.My.sOpenDB
 * for the caller. In Backup mode it hides the list, shows the open database and backup folder, and
 * on OK copies the database file there. It closes with OK only when a name was picked or the copy
 * succeeded.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Telmetec.frmDataManager
{
    // Fichier > Ouvrir... (Data) and Fichier > Backup... (Backup), as Globals.My.DataManagerType says
    public class frm_DataManager : Form
    {
        private Label lbl_Info;
        private ListBox lst_Données;
        private Button btn_OK;
        private Button btn_Cancel;

        public frm_DataManager()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbl_Info = new Label();
            this.lst_Données = new ListBox();
            this.btn_OK = new Button();
            this.btn_Cancel = new Button();
            this.SuspendLayout();
            // 
            // lbl_Info
            // 
            this.lbl_Info.Location = new Point(20, 15);
            this.lbl_Info.Name = "lbl_Info";
            this.lbl_Info.Size = new Size(420, 25);
            this.lbl_Info.TabIndex = 0;
            // 
            // lst_Données
            // 
            this.lst_Données.Location = new Point(20, 45);
            this.lst_Données.Name = "lst_Données";
            this.lst_Données.Size = new Size(420, 184);
            this.lst_Données.TabIndex = 1;
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new Point(234, 245);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new Size(100, 30);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "Ouvrir";
            this.btn_OK.Click += new EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(340, 245);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(100, 30);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Annuler";
            // 
            // frm_DataManager
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(460, 290);
            this.Controls.Add(this.lbl_Info);
            this.Controls.Add(this.lst_Données);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_DataManager";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Données";
            this.Load += new EventHandler(this.frm_DataManager_Load);
            this.ResumeLayout(false);
        }

        private void frm_DataManager_Load(object sender, EventArgs e)
        {
            if (Globals.My.DataManagerType == Globals.My.ENUM_DataManager_Type.Backup)
            {
                this.Text = "Backup";
                btn_OK.Text = "Backup";
                // The label takes over the list's area: 45 + 184 - 15 gives a height of 214 pixels
                // for the two-line text.
                lbl_Info.Height = lst_Données.Bottom - lbl_Info.Top;
                lbl_Info.Text = "Base de données : " + Globals.My.sOpenDB + "\n\nDossier de backup : " + Globals.My.sFolderBackup;
                lst_Données.Visible = false;
                return;
            }

            lbl_Info.Text = "Bases de données :";
            foreach (FileInfo myFile in new DirectoryInfo(Globals.My.App.Path("db")).GetFiles("*" + Telmetec.OLEDB.cls_OLEDB.cDB_Ext))
            {
                lst_Données.Items.Add(Path.GetFileNameWithoutExtension(myFile.Name));
            }
            // Selecting by value highlights the open database when its name is listed; otherwise
            // nothing is selected.
            lst_Données.SelectedItem = Globals.My.sOpenDB;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (Globals.My.DataManagerType == Globals.My.ENUM_DataManager_Type.Backup)
            {
                // A false result keeps the dialog open, e.g. when the folder dialog is cancelled
                // or the copy fails.
                if (!Backup())
                    return;
            }
            else
            {
                if (lst_Données.SelectedItem == null)
                    return;
                Globals.My.sOpenDB = lst_Données.SelectedItem.ToString();
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private bool Backup()
        {
            // The folder chosen here is kept in Globals.My.sFolderBackup, so later backups go
            // straight there without asking.
            if (string.IsNullOrWhiteSpace(Globals.My.sFolderBackup))
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    dlg.Description = "Dossier de backup :";
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                        return false;
                    Globals.My.sFolderBackup = dlg.SelectedPath;
                }
            }

            string sSource = Path.Combine(Globals.My.App.Path("db"), Globals.My.sOpenDB + Telmetec.OLEDB.cls_OLEDB.cDB_Ext);
            string sTarget = Path.Combine(Globals.My.sFolderBackup, Globals.My.sOpenDB + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + Telmetec.OLEDB.cls_OLEDB.cDB_Ext);
            try
            {
                File.Copy(sSource, sTarget, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            MessageBox.Show("Le backup a été fait.\n\n> " + sTarget + " <", "Bingo !", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return true;
        }
    }
}
