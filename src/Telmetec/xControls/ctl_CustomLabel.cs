/*
 * A Label that paints extra layers itself. It first fills the area in the image back colour, then
 * the base paint draws the label's own text, then an optional image is placed by one of nine
 * alignments, and last a border outline is drawn one pixel inside the edges. Settings live in two
 * nested helper objects, each holding the owning label and calling its Invalidate whenever a
 * setting changes, so the next OnPaint picks the change up. Disposing the label also disposes the
 * border's pen and brush and the helper's image, ignoring any exception.
 */
using System.Windows.Forms;

namespace Telmetec.xControls
{
    public class ctl_CustomLabel : Label
    {

        /* There is 2 classes
         * 
         * The first one for the border, the 2nd one for the image
         * 
         * 
         * */

        public ctl_CustomLabel.cls_Border CustomBorder;
        public ctl_CustomLabel.cls_Image CustomImage;


        public ctl_CustomLabel()
            : base()
        {
            this.SetStyle(ControlStyles.UserPaint, true);

            this.CustomBorder = new ctl_CustomLabel.cls_Border(this);
            this.CustomImage  = new ctl_CustomLabel.cls_Image(this);
            
            this.CustomImage.Align = System.Drawing.ContentAlignment.MiddleCenter;
        }

        

        protected override void OnPaint(PaintEventArgs e)
        {
            
            // first we only use "e.Graphics"
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle();

            rect = new System.Drawing.Rectangle();
            
            rect = this.ClientRectangle;



            // DEAL WITH THE IMAGE

            int iTop = 0;
            int iLeft = 0;
            int iWidth = 0;
            int iHeight = 0;

            var oBackColorImage = this.CustomImage.BackColor;
            // Color.IsEmpty is true only for an unset colour such as new Color(), which is the
            // helper's starting value, so nothing is filled until BackColor is assigned;
            // Color.Transparent is not empty.
            if (!oBackColorImage.IsEmpty)
                e.Graphics.FillRectangle(new System.Drawing.SolidBrush(this.CustomImage.BackColor), this.ClientRectangle);

            // the label's own text over the image's back colour
            base.OnPaint(e);

            if (this.CustomImage.Image != null)
            {

                // Only the client width and height are used; the image keeps its own pixel size
                // and is never scaled to fit.
                rect = this.ClientRectangle;

                iTop = 0;
                iLeft = 0;
                iWidth = this.CustomImage.Image.Width;
                iHeight = this.CustomImage.Image.Height;
                // Offsets use integer division: a 100x40 client with a 16x16 image at MiddleCenter
                // gives left (100-16)/2 = 42 and top (40-16)/2 = 12. An image larger than the
                // label gets negative offsets and is clipped; any other alignment value leaves it
                // at the top-left.
                switch (this.CustomImage.Align)
                {
                    case System.Drawing.ContentAlignment.BottomCenter:
                        iTop = rect.Height - iHeight;
                        iLeft = (rect.Width - iWidth) / 2;
                        break;

                    case System.Drawing.ContentAlignment.BottomLeft:
                        iTop = rect.Height - iHeight;
                        iLeft = 0;
                        break;

                    case System.Drawing.ContentAlignment.BottomRight:
                        iTop = rect.Height - iHeight;
                        iLeft = rect.Width - iWidth;
                        break;

                    case System.Drawing.ContentAlignment.MiddleCenter:
                        iTop = (rect.Height - iHeight) / 2;
                        iLeft = (rect.Width - iWidth) / 2;
                        break;

                    case System.Drawing.ContentAlignment.MiddleLeft:
                        iTop = (rect.Height - iHeight) / 2;
                        iLeft = 0;
                        break;

                    case System.Drawing.ContentAlignment.MiddleRight:
                        iTop = (rect.Height - iHeight) / 2;
                        iLeft = rect.Width - iWidth;
                        break;

                    case System.Drawing.ContentAlignment.TopCenter:
                        iTop = 0;
                        iLeft = (rect.Width - iWidth) / 2;
                        break;

                    case System.Drawing.ContentAlignment.TopLeft:
                        iTop = 0;
                        iLeft = 0;
                        break;

                    case System.Drawing.ContentAlignment.TopRight:
                        iTop = 0;
                        iLeft = rect.Width - iWidth;
                        break;
                }

                e.Graphics.DrawImage(this.CustomImage.Image, iLeft, iTop, iWidth, iHeight);
                
            }



            // DEAL WITH THE BORDER
            if (this.CustomBorder.Pen != null)
            {
                // The border starts as a Transparent pen, which is not empty and is therefore
                // drawn, invisibly; only a null pen from Clear skips it. The minus-one sizes keep
                // a one-pixel outline's right and bottom edges inside, since DrawRectangle covers
                // width + 1 pixels.
                if (!(this.CustomBorder.Pen.Color.IsEmpty))
                    e.Graphics.DrawRectangle(this.CustomBorder.Pen, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
            }
        }



        /// <summary>
        /// Each resource is released in its own try block so that one failing, for example a null
        /// pen after CustomBorder.Clear, doesn't stop the others; the assigned image is disposed
        /// with the label, so it must not be used after the label is gone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Dispose what you created (brush, pen, image)
            try
            { this.CustomBorder.Pen.Dispose(); }
            catch { }

            try
            { this.CustomBorder.SolidBrush.Dispose(); }
            catch { }


            try
            { this.CustomImage.Dispose(); }
            catch { }

        }

        /// <summary>
        /// The setters chain: Color builds a brush through SolidBrush, then SolidBrush and Width
        /// each build a pen from the current brush and width, and Pen stores it and repaints the
        /// label, so one assignment ends in one Invalidate.
        /// </summary>
        public class cls_Border
        {

            System.Drawing.Color _myBorderColor = System.Drawing.Color.Transparent;

            System.Drawing.SolidBrush _mySolidBrush;
            
            private int _myBorderWidth = 1;
            
            System.Drawing.Pen _myPen;

            private ctl_CustomLabel _this_CP = null;


            
            public cls_Border(ctl_CustomLabel this_CustomLabel)
            {
                _this_CP = this_CustomLabel;

                // Fields are set directly rather than through the setters, so no Invalidate call
                // is made while the owning label is still in its constructor.
                _mySolidBrush = new System.Drawing.SolidBrush(_myBorderColor);
                _myPen = new System.Drawing.Pen(_mySolidBrush, _myBorderWidth);
            }

            public System.Drawing.Color Color
            {
                get { return _myBorderColor; }
                set
                {
                    _myBorderColor = value;
                    SolidBrush = new System.Drawing.SolidBrush(_myBorderColor);
                }
            }

            public int Width
            {
                get { return _myBorderWidth; }
                set
                {
                    _myBorderWidth = value;
                    // The pen reuses the current brush, so a colour set earlier is kept: Color =
                    // Red followed by Width = 3 gives a 3-pixel red pen.
                    Pen = new System.Drawing.Pen(_mySolidBrush, _myBorderWidth);
                }
            }

            public System.Drawing.Pen Pen
            {
                get { return _myPen; }
                set
                {
                    _myPen = value;
                    // Accepts null, as Clear does; the label then draws no border until Color,
                    // Width or SolidBrush builds a new pen.
                    _this_CP.Invalidate();
                }
            }

            public System.Drawing.SolidBrush SolidBrush
            {
                get { return _mySolidBrush; }
                set
                {
                    _mySolidBrush = value;
                    Pen = new System.Drawing.Pen(_mySolidBrush, _myBorderWidth);
                }
            }

            public void Clear()
            {
                Pen = null;
            }

            /// <summary>
            /// The label's own Dispose doesn't call this; it disposes Pen and SolidBrush through
            /// the properties instead. Each call is wrapped so a null or failing object is ignored.
            /// </summary>
            public void Dispose()
            {
                try
                { _myPen.Dispose(); }
                catch
                { }

                try
                { _mySolidBrush.Dispose(); }
                catch
                { }

                try
                { _mySolidBrush.Dispose(); }
                catch
                { }


            }
        }

        /// <summary>
        /// Holds the image, its alignment and the colour filled behind the label's text; every
        /// setter and Clear invalidate the owning label.
        /// </summary>
        public class cls_Image
        {

            System.Drawing.Image _myImage;
            System.Drawing.ContentAlignment _myAlign = System.Drawing.ContentAlignment.MiddleCenter;
            System.Drawing.Color _myBackground = new System.Drawing.Color();

            private ctl_CustomLabel _this_CP = null;

            public cls_Image(ctl_CustomLabel this_CustomLabel)
            {
                _this_CP = this_CustomLabel;
            }


            public System.Drawing.Image Image
            {
                get { return _myImage; }
                set
                {
                    _myImage = value;
                    _this_CP.Invalidate();
                }
            }

            public System.Drawing.ContentAlignment Align
            {
                get { return _myAlign; }
                set
                {
                    _myAlign = value;
                    _this_CP.Invalidate();
                }
            }

            public System.Drawing.Color BackColor
            {
                get { return _myBackground; }
                set
                {
                    _myBackground = value;
                    _this_CP.Invalidate();
                }
            }

            /// <summary>
            /// Removes the image and resets the back colour to empty; Align is kept.
            /// </summary>
            public void Clear()
            {
                Image = null;
                
                _myBackground = new System.Drawing.Color();

                this._this_CP.Invalidate();
            }

            /// <summary>
            /// Disposes the assigned image and repaints; with no image set, the null dereference is
            /// caught and no repaint is requested.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    _myImage.Dispose();
                    this._this_CP.Invalidate();
                }
                catch
                { }
            }
        }

        
    }
}
