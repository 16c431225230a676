/*
 * Button that treats the Down arrow as a click, raising mouse-down then Click, and lets the
 * designer turn off its focus rectangle through _DisplayFocusCues, which ShowFocusCues returns.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Telmetec.SplitButton
{
    [ToolboxBitmap(typeof(Button))]
    public class ctl_CustomButtonFocus : Button
    {

        private bool _my_DisplayFocusCues = true;

        [DefaultValue(true)]
        [Description("Indicates whether the focus should be displayed.")]
        [Category("Custom Button Focus")]
        public bool _DisplayFocusCues
        {
            get { return this._my_DisplayFocusCues; }
            set { this._my_DisplayFocusCues = value; }
        }


        protected override bool IsInputKey(Keys keyData)
        {
            // Without claiming Down as an input key, the form would use it to move focus and
            // OnKeyDown would never see it.
            if (keyData.Equals(Keys.Down))
            {
                return true;
            }
            return (base.IsInputKey(keyData));
        }

        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            if (kevent.KeyCode.Equals(Keys.Down))
            {
                // A synthetic left-button press at the cursor's screen position followed by Click,
                // so Down acts like pressing the button.
                this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
                this.OnClick(new EventArgs());
            }
            base.OnKeyDown(kevent);

        }

        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            base.OnKeyUp(kevent);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
        }

        protected override bool ShowFocusCues
        {
            get
            {
                // Returns only the designer setting, so the focus rectangle's visibility follows
                // _DisplayFocusCues.
                return this._my_DisplayFocusCues;
            }
        }



    }
}
