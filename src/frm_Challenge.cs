/*
 * Progress dialog that builds a challenge from vocabulary records. Load fills the shared list
 * cls_OLEDB.myVocabs_Challenge and sizes the progress bar. The first Paint gives each record a
 * random challenge ID, or "-1" when the date filter excludes it, saves the record with
 * Vocab_UpdateRecord and steps the bar. For the NEW-DATE type the excluded records are then
 * removed from the list, and the form closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

using Telmetec.xControls;
using Telmetec.OLEDB;

namespace VocaBoek
{
    public class frm_Challenge : Form


    {
        private System.ComponentModel.IContainer components;
        private xPanel xpa_Challenge;
        private ProgressBar pbar_Challenge;
        /// <summary>
        /// Set on the first Paint so the generation loop runs only once, even though the form
        /// repaints many times.
        /// </summary>
        bool bFormPainted;
        
        public frm_Challenge()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            xPanel.xPanelLabels label = new xPanel.xPanelLabels();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_Challenge));
            this.xpa_Challenge = new xPanel();
            this.pbar_Challenge = new ProgressBar();
            this.xpa_Challenge.SuspendLayout();
            this.SuspendLayout();
            // 
            // xpa_Challenge
            // 
            this.xpa_Challenge._BackColor = Color.Empty;
            this.xpa_Challenge._BackColorGradient = Color.Empty;
            this.xpa_Challenge._BorderColor = Color.Black;
            this.xpa_Challenge._BorderWidth = 1;
            this.xpa_Challenge._GradientAdjustIndexDark = 0.5f;
            this.xpa_Challenge._GradientAdjustIndexLight = 0.5f;
            this.xpa_Challenge._Image = null;
            this.xpa_Challenge._ImageTooltip = null;
            label._BackColor = Color.Empty;
            label._Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label._ForeColor = Color.Black;
            label._Padding = 20;
            label._Tag = null;
            label._Text = "Génération du challenge en cours...";
            label._TextAlign = ContentAlignment.TopCenter;
            this.xpa_Challenge._Labels.Add(label);
            this.xpa_Challenge.BackColor = Color.Transparent;
            this.xpa_Challenge.Controls.Add(this.pbar_Challenge);
            this.xpa_Challenge.Location = new Point(26, 29);
            this.xpa_Challenge.Name = "xpa_Challenge";
            this.xpa_Challenge.Size = new Size(558, 111);
            this.xpa_Challenge.TabIndex = 0;
            // 
            // pbar_Challenge
            // 
            this.pbar_Challenge.Location = new Point(26, 58);
            this.pbar_Challenge.Name = "pbar_Challenge";
            this.pbar_Challenge.Size = new Size(505, 28);
            this.pbar_Challenge.TabIndex = 1;
            // 
            // frm_Challenge
            // 
            this.AutoScaleDimensions = new SizeF(8f, 16f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(612, 171);
            this.ControlBox = false;
            this.Controls.Add(this.xpa_Challenge);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "frm_Challenge";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Challenge";
            this.Load += new EventHandler(this.frm_Challenge_Load);
            this.xpa_Challenge.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        private void frm_Challenge_Load(object sender, EventArgs e)

        {
            // The work runs in Paint rather than in Load, so the form and its bar are on screen
            // before the loop starts.
            this.Paint += frm_Challenge_Paint;

            pbar_Challenge.Left = (xpa_Challenge.Width - pbar_Challenge.Width) / 2;
            pbar_Challenge.Minimum = 0;
            xpa_Challenge.NewLabel(true);
            xpa_Challenge._Labels[0]._BackColor = Color.Empty;
            xpa_Challenge._Labels[0]._Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            xpa_Challenge._Labels[0]._ForeColor = Color.Black;
            xpa_Challenge._Labels[0]._Margin = 20;
            xpa_Challenge._Labels[0]._Tag = null;
            xpa_Challenge._Labels[0]._Text = "Génération du challenge en cours...";
            xpa_Challenge._Labels[0]._TextAlign = ContentAlignment.TopCenter;
            // The flag picks the query: records by Marque, or records by Langue with an empty
            // argument. Either way, a failed read shows a warning and closes the form.
            if (Globals.My.bChallenge_MarqueOnly)
            {
                if (!Globals.My.myOleDB.Vocab_GetRecords_by_Marque(out cls_OLEDB.myVocabs_Challenge))
                {
                    Globals.My.App.MouseNormal();
                    MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                    return;
                }
            }
            else
            {
                if (!Globals.My.myOleDB.Vocab_GetRecords_by_Langue("", out cls_OLEDB.myVocabs_Challenge))
                {
                    Globals.My.App.MouseNormal();
                    MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                    return;
                }
            }
            if (cls_OLEDB.myVocabs_Challenge is null)
            {
                MessageBox.Show("Il n'y a aucune donnée pour le challenge.", "Oups !", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Close();
                return;
            }
            pbar_Challenge.Maximum = cls_OLEDB.myVocabs_Challenge.Count;
        }
        
        private void frm_Challenge_Paint(object sender, PaintEventArgs e)

        {
            if (bFormPainted)
                return;
            // Set before Refresh, because Refresh repaints the form and would otherwise run this
            // handler again.
            bFormPainted = true;
            pbar_Challenge.Value = pbar_Challenge.Minimum;
            this.Refresh();
            Globals.My.App.MouseBuzy();
            bool bFiltre;
            for (int i = 0; i < cls_OLEDB.myVocabs_Challenge.Count; i++)
            {
                var V = cls_OLEDB.myVocabs_Challenge[i];
                bFiltre = true;
                // With NEW-DATE, a record is kept only if the first eight characters of _SystemKey
                // are among the yyyyMMdd strings checked in frm_Filtre_Date.
                if (Globals.My.sChallenge_Type == "NEW-DATE")
                    bFiltre = Globals.My.lFiltre_Dates.Contains(V._SystemKey.Substring(0, 8));
                if (bFiltre)
                {
                    // Where the decimal separator is a comma, 0,73512894 loses its comma and
                    // becomes 073512894, and Substring(1) drops the leading zero to leave
                    // 73512894. Longer results are cut to 10 characters.
                    V._ChallengeID = Globals.My.rnd.NextDouble().ToString().Replace(",", "").Substring(1);
                    if (V._ChallengeID.Length > 10)
                        V._ChallengeID = V._ChallengeID.Substring(0, 10);
                }
                else
                {
                    V._ChallengeID = "-1";
                }

                // A failed update only shows a warning; the loop goes on with the next record.
                if (!Globals.My.myOleDB.Vocab_UpdateRecord(V))
                {
                    Globals.My.App.MouseNormal();
                    MessageBox.Show("Une erreur est survenue lors de la modification des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Puts V back at index i so the list holds the changed record.
                cls_OLEDB.myVocabs_Challenge[i] = V;
                pbar_Challenge.Value += 1;
                pbar_Challenge.Refresh();
            }

            pbar_Challenge.Value = pbar_Challenge.Maximum;
            if (Globals.My.sChallenge_Type == "NEW-DATE")
            {
                // Drops the records marked -1 so the list holds only records from the chosen
                // dates.
                cls_OLEDB.myVocabs_Challenge = cls_OLEDB.myVocabs_Challenge.Where(f => f._ChallengeID != "-1").ToList();
            }

            Globals.My.App.MouseNormal();
            MessageBox.Show("Le challenge a été généré.", "Bingo !", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
