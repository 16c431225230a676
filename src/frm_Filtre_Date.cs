/*
 * Lets the user pick entry dates for the NEW-DATE challenge filter. Load lists each date record's
 * yyyyMMdd _SystemKey as a dd/MM/yyyy checkbox item. OK turns the checked items back into yyyyMMdd
 * strings in Globals.My.lFiltre_Dates, the list that frm_Challenge matches against.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Telmetec.OLEDB;

namespace VocaBoek
{
    // Challenge > En fonction d'une date... : the entry dates to keep in the challenge
    public class frm_Filtre_Date : Form
    {
        private Label lbl_Dates;
        private CheckedListBox lst_Dates;
        private Button btn_OK;
        private Button btn_Cancel;

        public frm_Filtre_Date()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbl_Dates = new Label();
            this.lst_Dates = new CheckedListBox();
            this.btn_OK = new Button();
            this.btn_Cancel = new Button();
            this.SuspendLayout();
            // 
            // lbl_Dates
            // 
            this.lbl_Dates.AutoSize = true;
            this.lbl_Dates.Location = new Point(20, 15);
            this.lbl_Dates.Name = "lbl_Dates";
            this.lbl_Dates.TabIndex = 0;
            this.lbl_Dates.Text = "Dates d'encodage :";
            // 
            // lst_Dates
            // 
            this.lst_Dates.CheckOnClick = true;
            this.lst_Dates.Location = new Point(20, 45);
            this.lst_Dates.Name = "lst_Dates";
            this.lst_Dates.Size = new Size(260, 224);
            this.lst_Dates.TabIndex = 1;
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new Point(74, 285);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new Size(100, 30);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "OK";
            this.btn_OK.Click += new EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(180, 285);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(100, 30);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Annuler";
            // 
            // frm_Filtre_Date
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(300, 330);
            this.Controls.Add(this.lbl_Dates);
            this.Controls.Add(this.lst_Dates);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_Filtre_Date";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Challenge";
            this.Load += new EventHandler(this.frm_Filtre_Date_Load);
            this.ResumeLayout(false);
        }

        private void frm_Filtre_Date_Load(object sender, EventArgs e)
        {
            // If the read fails, the warning is shown but the form stays open with an empty list.
            if (!Globals.My.myOleDB.Vocab_GetDates_from_SystemKey(out cls_OLEDB.myVocabs_Dates))
            {
                Globals.My.App.MouseNormal();
                MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (cls_OLEDB.myVocabs_Dates == null)
                return;
            foreach (cls_OLEDB.Struct_Vocab V in cls_OLEDB.myVocabs_Dates)
            {
                DateTime myDate;
                // Keys that are not exactly eight yyyyMMdd digits are skipped without a message.
                if (DateTime.TryParseExact(V._SystemKey, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out myDate))
                    lst_Dates.Items.Add(myDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// OK has no DialogResult of its own, so an empty selection keeps the dialog open. Cancel
        /// closes it and leaves lFiltre_Dates as it was.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (lst_Dates.CheckedItems.Count == 0)
            {
                MessageBox.Show("Veuillez cocher au moins une date.", "Oups !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // A new list replaces any earlier selection.
            Globals.My.lFiltre_Dates = new List<string>();
            foreach (object oItem in lst_Dates.CheckedItems)
            {
                Globals.My.lFiltre_Dates.Add(DateTime.ParseExact(oItem.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture).ToString("yyyyMMdd"));
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
