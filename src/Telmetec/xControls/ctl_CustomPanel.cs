/*
 * Draws a panel in layers on each paint: a background fill, a title strip with text, a positioned
 * image, and then a one-pixel-inset border. It holds three nested helper objects, one each for the
 * border, the title text and the image. Each helper keeps a reference back to the panel, and its
 * setters call Invalidate so that a change shows on the next paint. OnPaint reads all three
 * helpers in a fixed order, so later layers cover earlier ones. The title's measured height also
 * pushes Top-aligned images down below the text strip.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Telmetec.xControls
{
    /// <summary>
    /// Panel that does its own drawing; appearance comes from the three helper objects rather than
    /// from the standard Panel properties.
    /// </summary>
    public class ctl_CustomPanel : Panel
    {

        /// <summary>
        /// Border helper: its Pen is what OnPaint draws, and setting Pen to null (Clear) turns the
        /// border off.
        /// </summary>
        [Browsable(true)]
        [Description("Border class for the panel.")]
        [Category("Action")]
        public cls_Border CustomBorder;
        /// <summary>
        /// Image helper, which also carries the panel's background fill color.
        /// </summary>
        [Browsable(true)]
        [Description("Background Image class for the panel.")]
        [Category("Action")]
        public cls_Image CustomImage;
        /// <summary>
        /// Title helper; it is measured on every paint to place the text strip.
        /// </summary>
        [Category("Action")]
        [Browsable(true)]
        [Description("Title class for the panel.")]
        public cls_Text CustomText;

        public ctl_CustomPanel()
            : base()
        {
            // UserPaint makes the control raise OnPaint itself, which this class needs because all
            // of its content is drawn there.
            this.SetStyle(ControlStyles.UserPaint, true);
            // Helpers are built after SetStyle and get this panel so their setters can invalidate
            // it; cls_Text reads this.Font at construction, so the panel must exist first.
            this.CustomBorder = new cls_Border(this);
            this.CustomImage = new cls_Image(this);
            this.CustomText = new cls_Text(this);
            // Image defaults to centered; cls_Image already initializes to MiddleCenter, so this
            // assignment only restates it.
            this.CustomImage.Align = ContentAlignment.MiddleCenter;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle();
            //****** Paint  background color
            r = this.ClientRectangle;
            // An empty Color, which is the cls_Image default, means no fill, so the panel is left
            // to the base painting.
            if (!this.CustomImage.BackColor.IsEmpty)
            {
                e.Graphics.FillRectangle(new SolidBrush(this.CustomImage.BackColor), this.ClientRectangle);
            }

            //****** Paint Text
            if (this.CustomText != null)
            {
                r = this.ClientRectangle;
                int x = 0;
                int w = this.CustomText.Width;
                int h = this.CustomText.Height;
                // Horizontal offset of the title; for example, client width 200 and text width 50
                // give Center x=75, Right x=150, and Left x=0. Text wider than the panel makes x
                // negative.
                switch (this.CustomText.Align)
                {
                    case HorizontalAlignment.Center:
                        x = (r.Width - w) / 2;
                        break;
                    case HorizontalAlignment.Left:
                        x = 0;
                        break;
                    case HorizontalAlignment.Right:
                        x = (r.Width - w);
                        break;
                }
                if (!this.CustomText.BackColor.IsEmpty)
                {
                    // FullSize widens only the back strip to the client width, while x stays the
                    // aligned offset, so for Center or Right the strip starts at x and runs past
                    // the right edge.
                    if (this.CustomText.FullSize)
                        w = this.ClientRectangle.Width;
                    e.Graphics.FillRectangle(new SolidBrush(this.CustomText.BackColor), x, 0, w, h);
                }
                // Text is drawn at y=0 with the brush built from ForeColor. The image is painted
                // afterwards and can overlap it.
                if (!string.IsNullOrWhiteSpace(this.CustomText.Text))
                    e.Graphics.DrawString(this.CustomText.Text, this.CustomText.Font, this.CustomText.SolidBrush, x, 0);
            }



            //****** Paint Image
            if (this.CustomImage.Image != null)
            {
                r = this.ClientRectangle;
                int y = 0;
                int x = 0;
                int w = this.CustomImage.Image.Width;
                int h = this.CustomImage.Image.Height;
                // Places the image by its natural size, never scaled; every ContentAlignment value
                // has a case. For example, a 400x300 client with a 100x50 image at MiddleCenter
                // gives x=150, y=125.
                switch (this.CustomImage.Align)
                {
                    case ContentAlignment.BottomCenter:
                        y = (r.Height - h);
                        x = (r.Width - w) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                        y = (r.Height - h);
                        x = 0;
                        break;
                    case ContentAlignment.BottomRight:
                        y = (r.Height - h);
                        x = r.Width - w;
                        break;
                    case ContentAlignment.MiddleCenter:
                        y = (r.Height - h) / 2;
                        x = (r.Width - w) / 2;
                        break;
                    case ContentAlignment.MiddleLeft:
                        y = (r.Height - h) / 2;
                        x = 0;
                        break;
                    case ContentAlignment.MiddleRight:
                        y = (r.Height - h) / 2;
                        x = (r.Width - w);
                        break;
                    case ContentAlignment.TopCenter:
                        // Top alignments start below the title strip when there is visible text.
                        // With a text height of 16 the image's top edge is at y=16, and otherwise
                        // it is 0.
                        if (string.IsNullOrWhiteSpace(this.CustomText.Text))
                            y = 0;
                        else
                            y = this.CustomText.Height;
                        x = (r.Width - w) / 2;
                        break;
                    case ContentAlignment.TopLeft:
                        if (string.IsNullOrWhiteSpace(this.CustomText.Text))
                            y = 0;
                        else
                            y = this.CustomText.Height;
                        x = 0;
                        break;
                    case ContentAlignment.TopRight:
                        if (string.IsNullOrWhiteSpace(this.CustomText.Text))
                            y = 0;
                        else
                            y = this.CustomText.Height;
                        x = r.Width - w;
                        break;
                }
                e.Graphics.DrawImage(this.CustomImage.Image, x, y, w, h);
            }



            //****** Paint Border
            if (CustomBorder.Pen != null)
            {
                // The pen's color is checked because Pen can be non-null with an empty color. The
                // default Transparent color is not empty, so a fresh border is still drawn, just
                // invisibly.
                if (!this.CustomBorder.Pen.Color.IsEmpty)
                {
                    // Width-1 and Height-1 keep the right and bottom edges inside the client area,
                    // because DrawRectangle covers one extra pixel on each axis.
                    e.Graphics.DrawRectangle(CustomBorder.Pen, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Each release runs in its own try, so a null or already-released member, such as Pen
            // after cls_Border.Clear, does not stop the steps after it.
            base.Dispose(disposing);

            try { this.CustomBorder.Pen.Dispose(); } catch { }
            try { this.CustomBorder.SolidBrush.Dispose(); } catch { }
            // cls_Image.Dispose releases the assigned Image object itself, so the caller loses
            // ownership of that image once the panel is disposed.
            try { this.CustomImage.Dispose(); } catch { }
        }


        /// <summary>
        /// Keeps the border color, width, brush and pen in step: changing Color or Width rebuilds
        /// the Pen, and the Pen setter repaints the panel.
        /// </summary>
        public class cls_Border
        {

            System.Drawing.SolidBrush _mySolidBrush;
            System.Drawing.Pen _myPen;
            System.Drawing.Color _myBorderColor = System.Drawing.Color.Transparent;
            int _myBorderWidth = 1;
            private ctl_CustomPanel _this_CP;

            public cls_Border(ctl_CustomPanel this_CustomPanel)
            {
                this._this_CP = this_CustomPanel;
                this._mySolidBrush = new System.Drawing.SolidBrush(this._myBorderColor);
                // Builds the initial pen from the Transparent brush at width 1 without going
                // through the setter, so construction never calls Invalidate.
                this._myPen = new System.Drawing.Pen(this._mySolidBrush, this._myBorderWidth);
            }

            public System.Drawing.Color Color
            {
                get { return this._myBorderColor; }
                set
                {
                    this._myBorderColor = value;
                    // Goes through the SolidBrush setter, which in turn rebuilds Pen and so
                    // triggers the repaint; the color alone is never read by OnPaint.
                    this.SolidBrush = new System.Drawing.SolidBrush(this._myBorderColor);
                }
            }

            public int Width
            {
                get { return this._myBorderWidth; }
                set
                {
                    this._myBorderWidth = value;
                    // The new pen uses the current brush, so Width and Color can be set in either
                    // order.
                    this.Pen = new System.Drawing.Pen(this._mySolidBrush, this._myBorderWidth);
                }
            }
            public System.Drawing.Pen Pen
            {

                get { return this._myPen; }
                set
                {
                    this._myPen = value;
                    this._this_CP.Invalidate();
                }
            }


            public System.Drawing.SolidBrush SolidBrush
            {
                get { return this._mySolidBrush; }
                set
                {
                    this._mySolidBrush = value;
                    this.Pen = new System.Drawing.Pen(this._mySolidBrush, this._myBorderWidth);
                }
            }

            /// <summary>
            /// Only nulls the pen; color, width and brush stay as they were, and setting Color or
            /// Width later builds a pen again and turns the border back on.
            /// </summary>
            public void Clear()
            {
                this.Pen = null;
            }

            public void Dispose()
            {
                try { this._myPen.Dispose(); }
                catch { }
                try { this._mySolidBrush.Dispose(); }
                catch { }
                try { this._mySolidBrush.Dispose(); }
                catch { }
            }
        }

        /// <summary>
        /// Title text settings; Width and Height are measured fresh from Text and Font on each read
        /// rather than stored by a setter.
        /// </summary>
        public class cls_Text
        {

            string _myText;
            System.Drawing.Font _myFont;
            System.Windows.Forms.HorizontalAlignment _myAlign;
            bool _myFullSize;
            int _myWidth;
            int _myHeight;
            System.Drawing.Color _myTextForeColor = System.Drawing.Color.Transparent;
            System.Drawing.Color _myTextBackColor = System.Drawing.Color.Transparent;
            System.Drawing.SolidBrush _mySolidBrush;
            private ctl_CustomPanel _this_CP;

            public cls_Text(ctl_CustomPanel this_CustomPanel)
            {
                _this_CP = this_CustomPanel;
                // Copies the panel's Font at creation time, so a later change to the panel's Font
                // does not reach the title until Clear is called.
                this._myFont = this._this_CP.Font;
                this._mySolidBrush = new System.Drawing.SolidBrush(this._myTextForeColor);
            }

            public string Text
            {
                get { return this._myText; }
                set
                {
                    this._myText = value;
                    this._this_CP.Invalidate();
                }
            }

            public System.Drawing.Font Font
            {
                get { return this._myFont; }
                set
                {
                    this._myFont = value;
                    this._this_CP.Invalidate();
                }
            }

            public int Width
            {
                get
                {
                    // Empty or whitespace text measures as 0, which lets OnPaint and the Top image
                    // alignments treat it as having no title.
                    if (string.IsNullOrWhiteSpace(this._myText)) return 0;
                    System.Drawing.SizeF f = System.Windows.Forms.TextRenderer.MeasureText(this._myText, this._myFont);
                    this._myWidth = (int)System.Math.Ceiling(f.Width);
                    return this._myWidth;
                }
            }

            public int Height
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(this._myText)) return 0;
                    System.Drawing.SizeF f = System.Windows.Forms.TextRenderer.MeasureText(this._myText, this._myFont);
                    // One pixel is added to the measured height, so a 15-pixel text line gives a
                    // 16-pixel strip and a Top image offset of 16.
                    this._myHeight = (int)System.Math.Ceiling(f.Height) + 1;
                    return this._myHeight;
                }
            }

            public System.Windows.Forms.HorizontalAlignment Align
            {
                get { return this._myAlign; }
                set
                {
                    this._myAlign = value;
                    this._this_CP.Invalidate();
                }
            }

            public bool FullSize
            {
                get { return this._myFullSize; }
                set
                {
                    this._myFullSize = value;
                    this._this_CP.Invalidate();
                }
            }

            public System.Drawing.Color ForeColor
            {
                get { return this._myTextForeColor; }
                set
                {
                    this._myTextForeColor = value;
                    // The brush is rebuilt on each ForeColor change because OnPaint draws the text
                    // with SolidBrush, not with the color itself.
                    this._mySolidBrush = new System.Drawing.SolidBrush(this._myTextForeColor);
                    this._this_CP.Invalidate();
                }
            }

            public System.Drawing.Color BackColor
            {
                get { return this._myTextBackColor; }
                set
                {
                    this._myTextBackColor = value;
                    this._this_CP.Invalidate();
                }
            }


            /// <summary>
            /// Gets the system.drawing.solidbrush. Set into ForeColor property
            /// </summary>
            /// <value>The solid brush.</value>
            public System.Drawing.SolidBrush SolidBrush
            {
                get { return this._mySolidBrush; }
            }

            public void Clear()
            {
                // The ForeColor assignment two lines down builds a fresh brush, so SolidBrush is
                // not left null after Clear.
                this._mySolidBrush = null;
                this.ForeColor = default(System.Drawing.Color);
                this.BackColor = default(System.Drawing.Color);
                this._myFont = this._this_CP.Font;
                this.Text = null;
                // After Clear the back strip spans the full width, but BackColor is empty, so no
                // strip is painted until a color is set.
                this.FullSize = true;
                this.Align = System.Windows.Forms.HorizontalAlignment.Left;
            }

            public void Dispose()
            {
                try { this._mySolidBrush.Dispose(); }
                catch { }
            }
        }

        /// <summary>
        /// Image settings plus the panel background color, which OnPaint fills before anything
        /// else.
        /// </summary>
        public class cls_Image
        {

            System.Drawing.Image _myImage;
            System.Drawing.ContentAlignment _myAlign = System.Drawing.ContentAlignment.MiddleCenter;
            private ctl_CustomPanel _this_CP;
            /// <summary>
            /// new Color() is the empty color, which OnPaint treats as no background fill.
            /// </summary>
            System.Drawing.Color _myBackground = new System.Drawing.Color();

            public cls_Image(ctl_CustomPanel this_CustomPanel)
            {
                this._this_CP = this_CustomPanel;
            }

            public System.Drawing.Image Image
            {
                get { return this._myImage; }
                set
                {
                    this._myImage = value;
                    this._this_CP.Invalidate();
                }
            }

            public System.Drawing.ContentAlignment Align
            {
                get { return this._myAlign; }
                set
                {
                    this._myAlign = value;
                    this._this_CP.Invalidate();
                }
            }

            public System.Drawing.Color BackColor
            {
                get { return this._myBackground; }
                set
                {
                    this._myBackground = value;
                    this._this_CP.Invalidate();
                }
            }

            public void Clear()
            {
                this.Image = null;
                // The field is written directly, skipping the setter's repaint, because Invalidate
                // is called explicitly just below.
                this._myBackground = default(System.Drawing.Color);
                this._this_CP.Invalidate();
            }

            public void Dispose()
            {
                // Releases the image but keeps the reference, so OnPaint still sees a non-null
                // Image afterwards.
                try { this._myImage.Dispose(); this._this_CP.Invalidate(); }
                catch { }
            }
        }

    }
}
