/*
 * Shows a modal window whose progress bar advances once per second for a given count and then
 * closes itself. It reports OK when the count ran out and Cancel when the form was closed first.
 * Everything runs inside the constructor, which builds and sizes the form and then blocks in
 * ShowDialog. The first paint centres the bar and starts the timer, each tick advances the bar,
 * and the closing handler stores the result that the DialogResult property reads afterwards. All
 * state lives in static fields shared by every instance.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

namespace Telmetec.WaitBox
{
    public class cls_WaitBox
    {
        static Form frm_Wait;
        static Label lbl_Wait;
        static ProgressBar pbar_Wait;
        static System.Windows.Forms.Timer tmr_Wait;

        static int cDecal = 14;

        static bool bFormPainted = false;

        static int iWait = 0;
        static int iTimer = 0;
        static System.Windows.Forms.Form frm_Parent = null;
        /// <summary>
        /// Set only by the timer's final tick; the closing handler uses it to tell a timed finish
        /// from any other close.
        /// </summary>
        static bool bEnd = false;

        static DialogResult _my_DialogResult;

        public cls_WaitBox(
                            System.Drawing.Font this_Font,
                            string this_Text,
                            int this_Wait,
                            Form this_Owner,
                            Boolean this_Close = true
                            )
        {
            bEnd = false;
            bFormPainted = false;

            iWait = this_Wait;
            frm_Parent = this_Owner;


            frm_Wait = new Form();
            tmr_Wait = new System.Windows.Forms.Timer();
            pbar_Wait = new ProgressBar();
            lbl_Wait = new Label();

            frm_Wait.Paint += new PaintEventHandler(frm_Wait_Paint);

            frm_Wait.Font = this_Font;
            frm_Wait.Text = this_Text;

            pbar_Wait.Minimum = 0;
            pbar_Wait.Maximum = iWait;
            pbar_Wait.Left = 2 * cDecal;
            pbar_Wait.Height = cDecal;
            pbar_Wait.Width = 300;
            pbar_Wait.Style = System.Windows.Forms.ProgressBarStyle.Blocks;
            frm_Wait.Controls.Add(pbar_Wait);

            frm_Wait.FormBorderStyle = FormBorderStyle.FixedSingle;
            frm_Wait.StartPosition = FormStartPosition.CenterParent;
            frm_Wait.MinimizeBox = false;
            frm_Wait.MaximizeBox = false;
            frm_Wait.ControlBox = this_Close;
            frm_Wait.ShowInTaskbar = false;
            frm_Wait.FormClosing += new FormClosingEventHandler(frm_Wait_FormClosing);

            tmr_Wait.Interval = 1000;
            tmr_Wait.Tick += new EventHandler(tmr_Wait_Tick);

            // Adds the border size to the wanted client size. With cDecal at 14, the client area
            // is 14 + 28 = 42 high and 300 + 2×28 = 356 wide, which leaves a 28-pixel margin on
            // each side of the bar.
            frm_Wait.Height = pbar_Wait.Height + 2 * cDecal + (frm_Wait.Height - frm_Wait.ClientRectangle.Height);
            frm_Wait.Width = pbar_Wait.Width + 2 * pbar_Wait.Left + (frm_Wait.Width - frm_Wait.ClientRectangle.Width);

            // Boite de dialogue
            frm_Wait.ShowDialog(frm_Parent);

            // Nettoyage
            frm_Parent = null;
            frm_Wait = null;
            tmr_Wait = null;
            pbar_Wait = null;
            lbl_Wait = null;

        }

        void frm_Wait_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops ticking as soon as closing starts, including when the form is closed
            // mid-count.
            tmr_Wait.Enabled = false;

            if (bEnd)
            {
                _my_DialogResult = DialogResult.OK;
            }
            else
            {
                _my_DialogResult = DialogResult.Cancel;
            }
            // Overriding the form's result here makes ShowDialog end with OK or Cancel according
            // to bEnd, whatever closed the form.
            frm_Wait.DialogResult = _my_DialogResult;
        }

        static void frm_Wait_Paint(object sender, PaintEventArgs e)
        {
            if (!bFormPainted)
            {
                bFormPainted = true;

                // Runs on the first paint, once the client height is final: (42 − 14) / 2 = 14.
                // The timer also starts only here, so the count begins once the box is shown.
                pbar_Wait.Top = (frm_Wait.ClientRectangle.Height - pbar_Wait.Height) / 2;

                iTimer = 0;
                tmr_Wait.Start();

            }
        }

        private void tmr_Wait_Tick(object sender, EventArgs e)
        {
            tmr_Wait.Stop();

            iTimer++;

            try
            {
                // Setting Value above Maximum throws, and the empty catch lets the final tick,
                // where iTimer is iWait + 1, pass through.
                pbar_Wait.Value = iTimer;
            }
            catch { }

            frm_Wait.Refresh();

            // With iWait = 3, ticks 1 to 3 restart the timer and tick 4 closes the box, so it
            // stays open about four seconds.
            if (iTimer <= iWait)
            {
                tmr_Wait.Start();
            }
            else
            {

                bEnd = true;
                tmr_Wait.Stop();
                tmr_Wait.Enabled = false;

                try
                {
                    pbar_Wait.Value = iTimer;
                }
                catch { }

                frm_Wait.Refresh();
                frm_Wait.Close();
            }

        }

        public DialogResult DialogResult
        {
            get { return _my_DialogResult; }
        }

    }


}
