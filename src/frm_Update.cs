/*
 * Checks for and downloads an update program, then launches it on request. Loading places the
 * controls, sizes and centres the window over the main form, and hooks the first paint. That first
 * paint sends a HEAD request to test that the file exists and shows the outcome in the panel. On
 * success it starts an asynchronous download whose progress and completion events drive the
 * progress bar and reveal the link. Clicking the link runs the downloaded program with the
 * application's name and path, then quits the whole process.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
    using System.Net;
using System.Diagnostics;
using Telmetec.Colors;

namespace VocaBoek
{
    public partial class frm_Update : Form
    {
        Color cPastelRouge = Color.FromArgb(255, 192, 192);
        Color cPastelVert = Color.FromArgb(192, 255, 192);
        Color cPastelBleu = Color.FromArgb(192, 192, 255);
        Color cPastelJaune = Color.FromArgb(255, 255, 192);
        Color cPastelOrange = Color.FromArgb(255, 224, 192);

        String sURL = "http://www.app.updates.example/_Update/ftp/";
        String sExe = "Check Update.exe";
        string sTarget = "";

        /// <summary>
        /// Set by the HEAD check; only true lets the download start.
        /// </summary>
        bool bOk;
        /// <summary>
        /// Guards the paint handler so the check and download run once, even though later repaints
        /// call it again.
        /// </summary>
        bool bFormPainted = false;

        // #############################################################################################
        public frm_Update()
        {
            InitializeComponent();
        }
        
        // =============================================================================================
        private void this_FormClosed(object sender, FormClosedEventArgs e)
        {}
        
        // =============================================================================================
        private void frm_Update_Load(object sender, EventArgs e)
        {
            FormClosed += this_FormClosed;

            // Must run before the download path is read when building the target file name.
            Globals.My.App.AddPath("download", "download", true);

            // The base address ends with a slash, so the program name is appended directly after
            // it.
            sURL = Path.Combine(sURL, sExe);
            sTarget = Path.Combine(Globals.My.App.Path("download"), sExe);

            pbar_Download.Visible = true;
            lnk_Check.Visible = true;
            pbar_Download.Maximum = 100;
            pbar_Download.Minimum = 0;
            // The progress bar sits centred a quarter of the way down the panel, the link centred
            // three quarters down.
            pbar_Download.Left = (xpa_Check.Width - pbar_Download.Width) / 2;
            pbar_Download.Top = (xpa_Check.Height - pbar_Download.Height) / 4;
            lnk_Check.Left = (xpa_Check.Width - lnk_Check.Width) / 2;
            lnk_Check.Top = (xpa_Check.Height - lnk_Check.Height) * 3 / 4;
            
            // Adds 1.4 times the non-client height to the button's bottom, e.g. a 40 pixel frame
            // and title give 56 extra pixels.
            Height = btn_Cancel.Top + btn_Cancel.Height + (int)((1.4) * (this.Height - this.ClientRectangle.Height));
            
            // The check waits for the first paint, so the form is already shown while the request
            // runs.
            this.Paint += new PaintEventHandler(frm_Update_Paint);

            Top = Globals.My.frmMain.Top + (Globals.My.frmMain.Height - Height) / 2;
            Left = Globals.My.frmMain.Left + (Globals.My.frmMain.Width - Width) / 2;
        }

        // =============================================================================================
        void frm_Update_Paint(object sender, PaintEventArgs e)
        {
            if (!bFormPainted)
            {
                // Set before Refresh, because Refresh paints again and would otherwise re-enter
                // this block.
                bFormPainted = true;
                pbar_Download.Visible = false;
                lnk_Check.Visible = false;

                pbar_Download.Value = 0;

                // GetResponse blocks the UI thread, so the hidden controls are drawn now rather
                // than after the request returns.
                Refresh();

                xpa_Check._Labels.Clear();
                // Creates the label that the error paths below address as index 0.
                xpa_Check._Labels.Add(new Telmetec.xControls.xPanel.xPanelLabels());

                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sURL);
                    // HEAD fetches only headers, which is enough to learn that the file is
                    // reachable.
                    request.Method = "HEAD";

                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    DateTime LastModified = response.LastModified;

                    xpa_Check._BackColor = cPastelVert;
                    xpa_Check._BorderColor = System.Drawing.Color.Green;
                    xpa_Check._Labels[0]._ForeColor = System.Drawing.Color.Black;

                    bOk = true;
                }
                catch (Exception error)
                {
                    bOk = false;

                    lnk_Check.Visible = false;
                    pbar_Download.Visible = false;

                    String sMsg = error.Message;

                    // For example, "Error: x" becomes "Error :", two line breaks, then "x",
                    // because the colon from the first replacement is rewritten again by the
                    // third.
                    sMsg = sMsg.Replace(": ", ":" + Environment.NewLine);
                    sMsg = sMsg.Replace(" :", ":" + Environment.NewLine);
                    sMsg = sMsg.Replace(":", " :" + Environment.NewLine);
                    sMsg = sMsg.Replace(". ", "." + Environment.NewLine);

                    xpa_Check._BackColor = cPastelRouge;
                    xpa_Check._BorderColor = System.Drawing.Color.Red;
                    xpa_Check._Labels[0]._ForeColor = System.Drawing.Color.Red;
                    xpa_Check._Labels[0]._Font = new System.Drawing.Font(Font.Name, 10, System.Drawing.FontStyle.Bold);
                    xpa_Check._Labels[0]._Text = sMsg;
                }

                if (bOk)
                {
                    WebClient Client = new WebClient();
                    Client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Download_ProgressChanged);
                    Client.DownloadFileCompleted += new AsyncCompletedEventHandler(Download_Completed);

                    // Progress and completion events arrive later; until then the link stays
                    // hidden.
                    try { Client.DownloadFileAsync(new Uri(sURL), sTarget); }
                    catch (Exception error)
                    {
                        lnk_Check.Visible = false;
                        MessageBox.Show(error.Message, Globals.My.App.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        // =============================================================================================
        private void Download_ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            pbar_Download.Visible = true;
            // ProgressPercentage runs from 0 to 100, matching the bar's range set at load.
            pbar_Download.Value = e.ProgressPercentage;
        }
        // ---------------------------------------------------------------------------------------------
        private void Download_Completed(object sender, AsyncCompletedEventArgs e)
        {
            // On failure the link stays hidden, so nothing can be installed.
            if (e.Error != null)
            {
                xpa_Check._BackColor = cPastelRouge;
                xpa_Check._BorderColor = System.Drawing.Color.Red;
                xpa_Check._Labels[0]._Text = e.Error.Message;
                return;
            }
            pbar_Download.Value = 100;
            lnk_Check.Visible = true;
        }


        // =============================================================================================
        private void lnk_Install_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            String xargs = "";

            // Produces "name=N&exe=N.exe&target=P", where N is the application name and P its base
            // path.
            xargs = "name=" + Globals.My.App.Name + 
                    "&exe=" + Globals.My.App.Name + ".exe" +
                    "&target=" + Globals.My.App.Path("");

            Globals.My.App.RunCommand(sTarget, xargs, "", ProcessWindowStyle.Normal, true, true);

            // Quits right after launching the downloaded program.
            Application.Exit();
            // Under Mono the modal loop of this form takes the quit message: the main loop never ends
            Environment.Exit(0);
        }

        // =============================================================================================
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // A caller using ShowDialog sees Cancel as the result.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
