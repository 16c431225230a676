/*
 * A tab control that paints each tab header itself, filling it with the page's colours and
 * centring the page text in it. For tabs placed on the left or right, the text is turned to run
 * along the tab. The selected tab can get its own text colour, back colour and bold style through
 * the nested object in CustomSelectedTab, and changing any of these repaints the control.
 */
using System;

using System.Windows.Forms;
using System.Drawing;


namespace Telmetec.CustomControls
{
    //*************************************************
    //
    // Héritage de "TabControl"
    //
    //*************************************************

    public class ctl_CustomTabControl : System.Windows.Forms.TabControl
    {
        public cls_SelectedTab CustomSelectedTab;
        

        public ctl_CustomTabControl()
        {
            CustomSelectedTab = new cls_SelectedTab(this);

            // OwnerDrawFixed makes the control raise DrawItem for every tab header, and the
            // handler below paints it.
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.DrawItem += new DrawItemEventHandler(cls_CustomTabControl_DrawItem);
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        private void cls_CustomTabControl_DrawItem(object sender, DrawItemEventArgs e)
        {

            TabPage myTabPage = this.TabPages[e.Index];
            Rectangle myTabRect = this.GetTabRect(e.Index);

            SolidBrush myBackBrush = new SolidBrush(myTabPage.BackColor);
            SolidBrush myForeBrush = new SolidBrush(myTabPage.ForeColor);

            System.Drawing.Font myTabFont = new System.Drawing.Font(e.Font.Name, e.Font.Size, FontStyle.Regular);


            System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // Selected is a flag, so a nonzero masked value means this header belongs to the
            // selected tab.
            if (Convert.ToBoolean(e.State & DrawItemState.Selected))
            {
                // An empty custom colour means none was set, so the page's own colour is kept.
                // ForeColor starts as red, so the selected tab's text is red until it is changed
                // or cleared.
                if (CustomSelectedTab.BackColor.IsEmpty)
                {
                    myBackBrush.Color = myTabPage.BackColor;
                }
                else
                {
                    myBackBrush.Color = CustomSelectedTab.BackColor;
                }
                if (!CustomSelectedTab.ForeColor.IsEmpty)
                    myForeBrush.Color = CustomSelectedTab.ForeColor;

                FontStyle myFontStyle = FontStyle.Regular;
                if (CustomSelectedTab.StyleBold)
                {
                    myFontStyle = myFontStyle | FontStyle.Bold;
                }
                myTabFont = new System.Drawing.Font(e.Font.Name, e.Font.Size, myFontStyle);
            }

            float fAngle;
            PointF pt;

            if (this.Alignment == TabAlignment.Left || this.Alignment == TabAlignment.Right)
            {
                //
                // le texte vertical des onglets doit faire un demi tour sur les tabs de gauches
                //
                fAngle = 90;
                
                // Positive angles turn clockwise on screen, so 270 on the left makes text read
                // bottom to top, and 90 on the right makes it read top to bottom.
                if (this.Alignment == TabAlignment.Left)
                {
                    fAngle = 270;
                }

                // Moves the origin to the tab's centre and rebuilds the rectangle around it with
                // width and height swapped. A tab 20 wide and 80 tall at (0, 10) is centred at
                // (10, 50) and becomes (−40, −10, 80, 20) in rotated space.
                pt = new PointF(myTabRect.Left + myTabRect.Width / 2, myTabRect.Top + myTabRect.Height / 2);
                e.Graphics.TranslateTransform(pt.X, pt.Y);
                e.Graphics.RotateTransform(fAngle);
                myTabRect = new Rectangle(- myTabRect.Height / 2, - myTabRect.Width / 2, myTabRect.Height, myTabRect.Width);
            }


            // Color Back
            e.Graphics.FillRectangle(myBackBrush, myTabRect);
            // Draw String
            e.Graphics.DrawString(myTabPage.Text, myTabFont, myForeBrush, myTabRect, sf);

            // Removes the translation and rotation so later drawing on this Graphics is not offset
            // or turned.
            e.Graphics.ResetTransform();

            myBackBrush.Dispose();
            myForeBrush.Dispose();




        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }


        public class cls_SelectedTab
        {
            private Color _myForeColor;
            private Color _myBackColor;
            private Boolean _myFontBold;

            ctl_CustomTabControl _this_CP;

            public cls_SelectedTab(ctl_CustomTabControl this_CustomTabControl)
            {
                _this_CP = this_CustomTabControl;

                // BackColor keeps the default empty colour, so at first only the text colour
                // differs from the page.
                _myForeColor = Color.Red;
                _myFontBold = false;

                _myFontBold = false;
            }

            public Color ForeColor
            {
                get { return _myForeColor; }
                // Each setter invalidates the owning control so the new look is painted on the
                // next redraw.
                set { _myForeColor = value; _this_CP.Invalidate(); }
            }
            public Color BackColor
            {
                get { return _myBackColor; }
                set { _myBackColor = value; _this_CP.Invalidate(); }
            }
            public Boolean StyleBold
            {
                get { return _myFontBold; }
                set { _myFontBold = value; _this_CP.Invalidate(); }
            }

            public void Clear()
            {
                // Returns both colours to empty so the selected tab uses the page's colours again;
                // the bold setting is kept.
                _myForeColor = new Color();
                _myBackColor = new Color();
                _this_CP.Invalidate();

            }
        }

    }

}
