/*
 * A panel that draws two stacked shapes, AM above PM, and a text label on top of what its base
 * xPanel paints. The properties store their value and invalidate the panel, with _Text doing so
 * only on a real change, so OnPaint reads them all afresh. When the base shape type isn't None,
 * Paint_AM_PM splits the client height between the two shapes and may leave a band for the text
 * above, between or below them. It draws each enabled shape through cls_RoundedRectangle with a
 * pen from Paint_Border and a brush from Paint_Gradient_Backcolor. Paint_Text runs last, so the
 * text lies over the shapes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Telmetec.xControls {
    public class xPanelDay : xPanel {
        
        /// <summary>
        /// This field and _my_AM_PM_DecalText below are each declared next to the other's property.
        /// </summary>
        private int _my_AM_PM_Padding = 0;
        /// <summary>
        /// When true, Paint_AM_PM shortens both shapes to leave a band as tall as the measured text
        /// plus twice _TextPadding: above them for top alignments, between them for middle ones,
        /// below them for bottom ones.
        /// </summary>
        [DefaultValue(false)]
        [Category("Shape Panel"), Description("Include the text within shapes AM and PM")]
        public bool _AM_PM_DecalText {
            get { return _my_AM_PM_DecalText; }
            set { _my_AM_PM_DecalText = value; Invalidate(); }
        }

        private bool _my_AM_PM_DecalText = false;
        /// <summary>
        /// Gap in pixels around and between the shapes. Only a value above zero insets them
        /// horizontally, while the height formulas use the value as it is.
        /// </summary>
        [DefaultValue(0)]
        [Description("Padding used for the shape AM PM"), Category("Shape Panel")]
        public int _AM_PM_Padding {
            get { return _my_AM_PM_Padding; }
            set { _my_AM_PM_Padding = value; Invalidate(); }
        }

        /// <summary>
        /// Used only when _BorderWidth_AM is above zero; an empty colour then falls back to black.
        /// </summary>
        private Color _my_BorderColor_AM = Color.Black;
        [Category("Shape Panel"), Description("BorderColor of the shape AM")]
        public Color _BorderColor_AM {
            get { return _my_BorderColor_AM; }
            set { _my_BorderColor_AM = value; Invalidate(); }
        }

        /// <summary>
        /// Starts empty, and while it is empty the AM shape is not drawn even with _Display_AM set.
        /// </summary>
        private Color _my_BackColor_AM = new Color();
        [Category("Shape Panel"), Description("BackColor of the shape AM")]
        public Color _BackColor_AM {
            get { return _my_BackColor_AM; }
            set { _my_BackColor_AM = value; Invalidate(); }
        }
        private Color _my_BackColorGradient_AM = new Color();

        [Category("Shape Panel"), Description("Gradient BackColor of the shape AM")]
        public Color _BackColorGradient_AM {
            get { return _my_BackColorGradient_AM; }
            set { _my_BackColorGradient_AM = value; Invalidate(); }
        }
        /// <summary>
        /// Applies only when the base class's _BackColorUseGradient is set; otherwise the shape
        /// gets a solid fill.
        /// </summary>
        private LinearGradientMode _my_GradientMode_AM = LinearGradientMode.Vertical;

        [Category("Shape Panel"), Description("Gradient mode of the Shape AM"), DefaultValue(LinearGradientMode.Vertical)]
        public LinearGradientMode _GradientMode_AM {
            get { return _my_GradientMode_AM; }
            set { _my_GradientMode_AM = value; Invalidate(); }
        }
        private Color _my_BorderColor_PM = Color.Black;

        [Category("Shape Panel"), Description("BorderColor of the shape PM")]
        public Color _BorderColor_PM {
            get { return _my_BorderColor_PM; }
            set { _my_BorderColor_PM = value; Invalidate(); }
        }
        private Color _my_BackColor_PM = new Color();

        [Category("Shape Panel"), Description("BackColor of the shape PM")]
        public Color _BackColor_PM {
            get { return _my_BackColor_PM; }
            set { _my_BackColor_PM = value; Invalidate(); }
        }
        private Color _my_BackColorGradient_PM = new Color();

        [Category("Shape Panel"), Description("Gradient BackColor of the shape PM")]
        public Color _BackColorGradient_PM {
            get { return _my_BackColorGradient_PM; }
            set { _my_BackColorGradient_PM = value; Invalidate(); }
        }
        private LinearGradientMode _my_GradientMode_PM = LinearGradientMode.Vertical;

        [Category("Shape Panel"), Description("Gradient mode of the Shape PM"), DefaultValue(LinearGradientMode.Vertical)]
        public LinearGradientMode _GradientMode_PM {
            get { return _my_GradientMode_PM; }
            set { _my_GradientMode_PM = value; Invalidate(); }
        }

        /// <summary>
        /// Negative widths are stored as 0. At 0, Paint_Border makes a zero-width pen in the empty
        /// colour and the border colour is ignored.
        /// </summary>
        [Category("Shape Panel"), Description("Width of the Border AM"), DefaultValue(0)]
        public int _BorderWidth_AM {
            get { return _my_BorderWidth_AM; }
            set {
                _my_BorderWidth_AM = value;
                if (_my_BorderWidth_AM < 0) _my_BorderWidth_AM = 0;
                Invalidate();
            }
        }
        private int _my_BorderWidth_AM = 0;
        [DefaultValue(0)]
        [Category("Shape Panel"), Description("Width of the Border PM")]
        public int _BorderWidth_PM {
            get { return _my_BorderWidth_PM; }
            set {
                _my_BorderWidth_PM = value;
                if (_my_BorderWidth_PM < 0) _my_BorderWidth_PM = 0;
                Invalidate();
            }
        }
        private int _my_BorderWidth_PM = 0;

        /// <summary>
        /// The AM shape needs this set, a non-empty _BackColor_AM and a base shape type other than
        /// None.
        /// </summary>
        [Category("Shape Panel"), DefaultValue(false), Description("Display shape AM")]
        public bool _Display_AM {
            get { return _my_Display_AM; }
            set { _my_Display_AM = value; Invalidate(); }
        }
        private bool _my_Display_AM = false;

        [Category("Shape Panel"), DefaultValue(false), Description("Display shape PM")]
        public bool _Display_PM {
            get { return _my_Display_PM; }
            set { _my_Display_PM = value; Invalidate(); }
        }
        private bool _my_Display_PM = false;

        /// <summary>
        /// Text attributes
        /// </summary>
        private string _my_Text;
        /// <summary>
        /// The value is always stored, but the panel is invalidated only when it differs, ignoring
        /// case, from the last text that caused a repaint. Changing "am" to "AM" stores the new
        /// text without a repaint, so it appears only at the next repaint from another cause.
        /// </summary>
        [Description("Text of the Shape"), Category("Shape Panel")]
        [DefaultValue("")]
        public string _Text {
            get { return _my_Text; }
            set {
                _my_Text = value;
                if (0 != String.Compare(_my_Text_Old, _my_Text, true)) {
                    _my_Text_Old = _my_Text;
                    Invalidate();
                }
            }
        }
        private string _my_Text_Old;

        /// <summary>
        /// Decides both where Paint_Text anchors the text and, with _AM_PM_DecalText set, where
        /// Paint_AM_PM leaves the text band.
        /// </summary>
        private ContentAlignment _my_TextAlign = ContentAlignment.MiddleCenter;
        [Description("Align text of the Shape"), Category("Shape Panel"), DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment _TextAlign {
            get { return _my_TextAlign; }
            set { _my_TextAlign = value; Invalidate(); }
        }

        private Color _my_TextColor = Color.Black;
        [Description("Font color used for the Text of the Shape"), Category("Shape Panel")]
        public Color _TextColor {
            get { return _my_TextColor; }
            set { _my_TextColor = value; Invalidate(); }
        }

        private Color _my_TextBackColor = new Color();
        [Category("Shape Panel"), Description("Backcolor used for the Text of the Shape")]
        public Color _TextBackColor {
            get { return _my_TextBackColor; }
            set { _my_TextBackColor = value; Invalidate(); }
        }

        /// <summary>
        /// Widens the text band in Paint_AM_PM by twice this value and moves the text inward in
        /// Paint_Text; MiddleCenter ignores it.
        /// </summary>
        private int _my_TextPadding = 0;
        [Description("Pixel used to adjust text poition"), Category("Shape Panel"), DefaultValue(0)]
        public int _TextPadding {
            get { return _my_TextPadding; }
            set { _my_TextPadding = value; Invalidate(); }
        }

        private Font _my_TextFont;
        [Category("Shape Panel"), Description("Font used for the Text of the Shape")]
        public Font _TextFont {
            get { return _my_TextFont; }
            set { _my_TextFont = value; Invalidate(); }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public xPanelDay() {
            BorderStyle = BorderStyle.None;
            BackColor = Color.Transparent;

            // Copied once at construction; later changes to the panel's Font don't reach
            // _TextFont.
            _TextFont = this.Font;
        }

        #region Overload methods
        protected override void OnPaint(PaintEventArgs e) {
            // Reapplied on every paint, so values set from outside for these two properties don't
            // last past the next paint.
            BorderStyle = BorderStyle.None;
            BackColor = Color.Transparent;

            base.OnPaint(e);

            Rectangle r = this.ClientRectangle;
            if (_ShapeType != ENUM_TypeShape.None) {
                // Shrinking by one keeps outlines on the right and bottom edges inside the client
                // area, and the text is then placed in the same smaller rectangle; with shape type
                // None the text uses the full client rectangle.
                r.Width -= 1;
                r.Height -= 1;
                Paint_AM_PM(e, r);
            }

            Paint_Text(e, r);

        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns a new pen that the caller must dispose. Width 0 gives a zero-width pen in the
        /// empty colour; a positive width with an empty colour gives black, and otherwise the
        /// colour as passed.
        /// </summary>
        private Pen Paint_Border(PaintEventArgs e, int borderWidth, Color borderColor) {
            Pen pen;
            int penWidth;
            penWidth = borderWidth;
            if (0 == borderWidth) {
                pen = new Pen(default(Color), penWidth);
            } else {
                if (borderColor.IsEmpty) {
                    pen = new Pen(Color.Black, penWidth);
                } else {
                    pen = new Pen(borderColor, penWidth);
                }
            }
            return pen;
        }

        /// <summary>
        /// Returns a new brush that the caller must dispose, solid in backColor unless the base
        /// gradient flag is set. Then, if the base _BackColorGradient is empty or
        /// _GradientUseAutoColor is set, the colours are backColor lightened by
        /// _GradientAdjustIndexLight and darkened by _GradientAdjustIndexDark, or lightened when
        /// that index is negative. Otherwise the gradient runs from backColor to
        /// _BackColorGradient.
        /// </summary>
        private Brush Paint_Gradient_Backcolor(PaintEventArgs e, Rectangle r, Color backColor, LinearGradientMode gradientMode) {
            Brush brush;
            if (!_BackColorUseGradient) {
                brush = new SolidBrush(backColor);
            } else {
                Color color1;
                Color color2;
                if (_BackColorGradient.IsEmpty || _GradientUseAutoColor) {
                    color1 = ControlPaint.Light(backColor, _GradientAdjustIndexLight);
                    if (_GradientAdjustIndexDark < 0) {
                        color2 = ControlPaint.Light(backColor, _GradientAdjustIndexDark);
                    } else {
                        color2 = ControlPaint.Dark(backColor, _GradientAdjustIndexDark);
                    }
                } else {
                    color1 = backColor;
                    color2 = _BackColorGradient;
                }

                brush = new LinearGradientBrush(r, color1, color2, gradientMode);
            }
            return brush;
        }

        private Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners Get_Corners() {
            Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners corners;
            corners = Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.None;
            if (_CornerIsTopLeft) {
                corners = corners | Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.TopLeft;
            }
            if (_CornerIsTopRight) {
                corners = corners | Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.TopRight;
            }
            if (_CornerIsBottomRight) {
                corners = corners | Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.BottomRight;
            }
            if (_CornerIsBottomLeft) {
                corners = corners | Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.BottomLeft;
            }
            return corners;
        }
        /// <summary>
        /// Works on copies of r: sets the horizontal inset, the shape heights and tops, then the
        /// base border inset, and then draws each enabled shape.
        /// </summary>
        private void Paint_AM_PM(PaintEventArgs e, Rectangle r) {
            Pen pen = null;
            Brush brush = null;

            Rectangle rAM = r;
            Rectangle rPM = r;

            // The text is measured even when the band is off; TextHeight is then forced to 0 so
            // the first branch is taken.
            Size textSize = _GetTextSize(_my_Text, _my_TextFont);
            int TextHeight = textSize.Height;
            if (!_my_AM_PM_DecalText) {
                TextHeight = 0;
            }
            if (0 < _my_AM_PM_Padding) {
                rAM.X += _my_AM_PM_Padding;
                rAM.Width -= (2 * _my_AM_PM_Padding);
                rPM.X += _my_AM_PM_Padding;
                rPM.Width -= (2 * _my_AM_PM_Padding);
            }

            if (TextHeight == 0) {
                int rHeight = r.Height;

                // With r.Height 99 and padding 3, each shape is (99 - 9) / 2 = 45 high, AM starts
                // at 3 and PM at 3 + 45 + 3 = 51, ending at 96 with 3 left below. With padding 0
                // each shape is 49 high and PM starts at 49.
                rAM.Height = (int)((rHeight - 3 * _my_AM_PM_Padding) / 2);
                rPM.Height = (int)((rHeight - 3 * _my_AM_PM_Padding) / 2);
                if (0 < _my_AM_PM_Padding) {
                    rAM.Y = TextHeight + _my_AM_PM_Padding;
                    rPM.Y += rAM.Y + rAM.Height + _my_AM_PM_Padding;
                } else {
                    rPM.Y = rAM.Height;
                }
            } else {
                // The band comes out of the height first: with r.Height 99, text 15, _TextPadding
                // 2 and padding 3, 80 pixels are left for the shapes and gaps.
                int rHeight = r.Height - TextHeight - 2 * _my_TextPadding;

                // An alignment value outside the nine cases leaves both rectangles covering all of
                // r.
                switch (_my_TextAlign) {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        // Top alignments: in the example each shape is (80 - 9) / 2 = 35 high, AM
                        // starts below the band at 15 + 4 + 3 = 22 and PM starts at 60.
                        rAM.Height = (int)((rHeight - 3 * _my_AM_PM_Padding) / 2);
                        rPM.Height = rAM.Height;
                        rAM.Y = TextHeight + 2 * _my_TextPadding + _my_AM_PM_Padding;
                        rPM.Y = rAM.Y + rAM.Height + _my_AM_PM_Padding;
                        break;

                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        // Middle alignments subtract four paddings so that the band sits between
                        // two gaps: shapes are (80 - 12) / 2 = 34 high, AM starts at 3 and PM at 3
                        // + 34 + 6 + 19 = 62, ending at 96.
                        rAM.Height = (int)((rHeight - 4 * _my_AM_PM_Padding) / 2);
                        rPM.Height = rAM.Height;
                        rAM.Y = _my_AM_PM_Padding;
                        rPM.Y = rAM.Y + rAM.Height + 2 * _my_AM_PM_Padding + (TextHeight + 2 * _my_TextPadding);
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        // Bottom alignments: shapes 35 high starting at 3 and 41, so PM ends at 76
                        // and the band lies below it.
                        rAM.Height = (int)((rHeight - 3 * _my_AM_PM_Padding) / 2);
                        rPM.Height = rAM.Height;
                        rAM.Y = _my_AM_PM_Padding;
                        rPM.Y = rAM.Y + rAM.Height + _my_AM_PM_Padding;

                        break;
                }
            }

            // Insets for the base class's border width: with a width of 2, AM moves 2 right and 2
            // down and loses 4 in width and 2 in height, while PM moves 2 right but only 1 down
            // and also loses 4 and 2.
            if (0 < _BorderWidth) {
                rAM.X += _BorderWidth;
                rAM.Y += _BorderWidth;
                rAM.Width -= (2 * _BorderWidth);
                rAM.Height -= (_BorderWidth);

                rPM.X += _BorderWidth;
                rPM.Y += (1);
                rPM.Width -= (2 * _BorderWidth);
                rPM.Height -= (_BorderWidth);
            }
            if (_my_Display_AM && (!_my_BackColor_AM.IsEmpty)) {
                // The AM shape takes only the top corner flags and the PM shape only the bottom
                // ones, so only the outer corners of the pair follow the base corner settings.
                Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners corners;
                corners = Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.None;
                if (_CornerIsTopLeft) {
                    corners = corners | Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.TopLeft;
                }
                if (_CornerIsTopRight) {
                    corners = corners | Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.TopRight;
                }
                pen = Paint_Border(e, _BorderWidth_AM, _BorderColor_AM);
                // The brush spans r, the whole area, rather than rAM, so with a vertical gradient
                // the AM shape shows the gradient's upper part and the PM shape its lower part.
                brush = Paint_Gradient_Backcolor(e, r, _BackColor_AM, _GradientMode_AM);
                int refValue = _CornerRadius;
                Telmetec.RoundedRectangles.cls_RoundedRectangle.DrawRoundedRectangle(e.Graphics, rAM, ref refValue, pen, brush, corners);
            }
            if (_my_Display_PM && (!_my_BackColor_PM.IsEmpty)) {
                Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners corners;
                corners = Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.None;
                if (_CornerIsBottomLeft) {
                    corners = corners | Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.BottomLeft;
                }
                if (_CornerIsBottomRight) {
                    corners = corners | Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.BottomRight;
                }
                pen = Paint_Border(e, _BorderWidth_PM, _BorderColor_PM);
                brush = Paint_Gradient_Backcolor(e, r, _BackColor_PM, _GradientMode_PM);
                int refValue = _CornerRadius;
                Telmetec.RoundedRectangles.cls_RoundedRectangle.DrawRoundedRectangle(e.Graphics, rPM, ref refValue, pen, brush, corners);
            }
            if (null != pen) pen.Dispose();
            if (null != brush) brush.Dispose();
        }


        /// <summary>
        /// tx and ty hold the vertical and horizontal parts of the anchor point given to
        /// DrawString, whose StringFormat aligns the text around that point. x and y hold the
        /// vertical and horizontal parts of the background rectangle's top-left corner, computed
        /// from the measured text size.
        /// </summary>
        private void Paint_Text(PaintEventArgs e, Rectangle r) {
            // Null, empty or whitespace text draws nothing, not even the background.
            if (string.IsNullOrWhiteSpace(_my_Text)) return;

            int tx = 0;
            int ty = 0;
            int x = 0;
            int y = 0;

            Size textSize = _GetTextSize(_my_Text, _my_TextFont);
            StringFormat stringFormat = new StringFormat();
            switch (_my_TextAlign) {
                // Bottom alignments raise the anchor by the full padding but the background by
                // only half: padding 4 on a 40-high rectangle puts the text's bottom at 36.
                case ContentAlignment.BottomCenter:
                    tx = r.Height;
                    ty = r.Width / 2;

                    x = r.Height - textSize.Height; ;
                    y = (r.Width - textSize.Width) / 2;

                    stringFormat.LineAlignment = StringAlignment.Far;
                    stringFormat.Alignment = StringAlignment.Center;

                    tx -= _my_TextPadding;
                    x -= _my_TextPadding / 2;
                    break;
                case ContentAlignment.BottomLeft:
                    tx = r.Height;
                    ty = 0;

                    x = r.Height - textSize.Height;
                    y = ty;

                    stringFormat.LineAlignment = StringAlignment.Far;
                    stringFormat.Alignment = StringAlignment.Near;

                    tx -= _my_TextPadding;
                    ty += _my_TextPadding;

                    x -= _my_TextPadding / 2;
                    y += _my_TextPadding / 2;
                    break;
                case ContentAlignment.BottomRight:
                    tx = r.Height;
                    ty = r.Width;

                    x = r.Height - textSize.Height;
                    y = r.Width - textSize.Width;

                    stringFormat.LineAlignment = StringAlignment.Far;
                    stringFormat.Alignment = StringAlignment.Far;

                    tx -= _my_TextPadding;
                    ty -= _my_TextPadding;

                    x -= _my_TextPadding / 2;
                    y -= _my_TextPadding / 2;
                    break;
                // With a 100x40 rectangle and text measuring 30x12, the anchor is (50, 20) with
                // the text centred both ways, and the background starts at horizontal 35 and
                // vertical (40 - 12) / 2 + 1 = 15.
                case ContentAlignment.MiddleCenter:
                    tx = r.Height / 2;
                    ty = r.Width / 2;

                    x = (r.Height - textSize.Height) / 2 + 1;
                    y = (r.Width - textSize.Width) / 2;

                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Center;
                    break;
                // Side alignments move the anchor inward by the full padding and the background by
                // half, and the vertical position gets no padding.
                case ContentAlignment.MiddleLeft:
                    tx = r.Height / 2;
                    ty = 0;

                    x = (r.Height - textSize.Height) / 2;
                    y = ty;

                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Near;
                    ty += _my_TextPadding;
                    y += _my_TextPadding / 2;
                    break;
                case ContentAlignment.MiddleRight:
                    tx = r.Height / 2;
                    ty = r.Width;

                    x = (r.Height - textSize.Height) / 2;
                    y = r.Width - textSize.Width;

                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Far;
                    ty -= _my_TextPadding;
                    y -= _my_TextPadding / 2;
                    break;
                // Top alignments lower both the anchor and the background by the full padding;
                // TopLeft and TopRight also move the anchor inward by the full padding and the
                // background by half.
                case ContentAlignment.TopCenter:
                    tx = 0;
                    ty = r.Width / 2;

                    x = tx;
                    y = (r.Width - textSize.Width) / 2;

                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.Alignment = StringAlignment.Center;

                    tx += _my_TextPadding;
                    x += _my_TextPadding;
                    break;
                case ContentAlignment.TopLeft:
                    tx = 0;
                    ty = 0;

                    x = tx;
                    y = ty;

                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.Alignment = StringAlignment.Near;

                    tx += _my_TextPadding;
                    ty += _my_TextPadding;

                    x += _my_TextPadding;
                    y += _my_TextPadding / 2;
                    break;
                case ContentAlignment.TopRight:
                    tx = 0;
                    ty = r.Width;

                    x = tx;
                    y = r.Width - textSize.Width;

                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.Alignment = StringAlignment.Far;

                    tx += _my_TextPadding;
                    ty -= _my_TextPadding;

                    x += _my_TextPadding;
                    y -= _my_TextPadding / 2;
                    break;
            }
            Brush colorBrush = new SolidBrush(_my_TextColor);
            try {
                if (!_my_TextBackColor.IsEmpty) {
                    // FillRectangle takes the horizontal coordinate first, hence y before x; the
                    // fill covers exactly the measured text size.
                    e.Graphics.FillRectangle(new SolidBrush(_my_TextBackColor), y, x, textSize.Width, textSize.Height);
                }
                // Likewise DrawString takes ty as the horizontal and tx as the vertical
                // coordinate.
                e.Graphics.DrawString(_my_Text, _my_TextFont, colorBrush, ty, tx, stringFormat);

            } finally {
                if (null != colorBrush) ((IDisposable)colorBrush).Dispose();
            }
        }
        #endregion






    }
}
