/*
 * Shows a modal prompt dialog, built fresh on each call, with a label, one text box and OK/Cancel
 * buttons. It returns the button the user chose. The caller's string goes in through the ref
 * parameter as the starting text and comes back holding whatever the box contains when the dialog
 * closes.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;

namespace Telmetec.InputBox
{
    public class cls_InputBox
    {
        public static DialogResult InputBox(Font this_Font,
                                            string this_Title,
                                            string this_Text,
                                            ref string this_Value,
                                            Boolean this_PasswordChar = false,
                                            IWin32Window owner = null,
                                            string this_Ok = "OK",
                                            string this_Cancel = "Cancel"
                                            )
        {
            // Declare variables

            Form frm_InputBox = new Form();
            Label lbl_InputBox = new Label();
            TextBox tbx_InputBox = new System.Windows.Forms.TextBox();
            Button btnOk = new Button();
            Button btnCancel = new Button();

            frm_InputBox.Font = this_Font;
            frm_InputBox.Text = this_Title;

            lbl_InputBox.Text = this_Text;
            tbx_InputBox.Text = this_Value;
            // The entry field uses the dialog font's face one point larger and always regular, so
            // a bold or italic this_Font does not carry over to the typed text.
            tbx_InputBox.Font = new Font(frm_InputBox.Font.Name, frm_InputBox.Font.Size + 1, FontStyle.Regular);

            if (this_PasswordChar)
            {
                tbx_InputBox.PasswordChar = '*';
            }

            btnOk.Text = this_Ok;
            btnCancel.Text = this_Cancel;
            // A button with a DialogResult closes the modal form with that value when clicked, and
            // ShowDialog then returns it.
            btnOk.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
            lbl_InputBox.SetBounds(9, 14, 400, 13);
            tbx_InputBox.SetBounds(12, 34, 400, 30);
            btnOk.SetBounds(226, 72, 90, 30);
            btnCancel.SetBounds(322, 72, 90, 30);


            lbl_InputBox.AutoSize = true;
            tbx_InputBox.Anchor = tbx_InputBox.Anchor | AnchorStyles.Right;
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            frm_InputBox.ClientSize = new System.Drawing.Size(424, 114);
            frm_InputBox.Controls.AddRange(new Control[] { lbl_InputBox, tbx_InputBox, btnOk, btnCancel });
            // Once added, the auto-sized label has its real width, and the client width becomes
            // the larger of 400 and the label's right edge plus 10. Right-anchored controls follow
            // the change: a label ending at 500 gives a width of 510, which widens the text box
            // and shifts both buttons right by 86 compared with the 424 layout.
            frm_InputBox.ClientSize = new System.Drawing.Size(Math.Max(400, lbl_InputBox.Right + 10), frm_InputBox.ClientSize.Height);
            frm_InputBox.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            frm_InputBox.StartPosition = FormStartPosition.CenterParent;
            frm_InputBox.MinimizeBox = false;
            frm_InputBox.MaximizeBox = false;
            frm_InputBox.ShowInTaskbar = false;
            // Enter triggers OK and Escape triggers Cancel.
            frm_InputBox.AcceptButton = btnOk;
            frm_InputBox.CancelButton = btnCancel;


            //show it and wait for input
            DialogResult DlgResult = frm_InputBox.ShowDialog(owner);

            // The text is written back after Cancel as well as after OK, so callers must check the
            // returned result before using the value.
            this_Value = tbx_InputBox.Text;

            return DlgResult;
        }
    }
}
