/*
 * Draws a borderless panel as a rounded rectangle with a solid or gradient fill, or as a single
 * edge line, with an optional image and any number of text labels on top. Each OnPaint builds a
 * pen and brush from the shape properties and draws the shape. It then lays out the hosted
 * PictureBox by the chosen size mode and alignment, and draws each visible label at its alignment
 * point. Most setters store a value and call Invalidate, so layout happens only while painting,
 * and the image rectangle reported by the image events is the one from the last paint. Labels live
 * in a typed collection that points each label back at the panel so label changes repaint it.
 * Mouse and paint events from the PictureBox are re-raised with the panel as sender.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using Telmetec.RoundedRectangles;

namespace Telmetec.xControls
{
    #region  class Panel

    /// <summary>
    /// Panel subclass whose visuals are painted in OnPaint. It owns one PictureBox child for the
    /// image and a LabelsCollection for the texts, both created in the constructor.
    /// </summary>
    public class xPanelLabels : Panel
    {
        /// <summary>
        /// Handler types for the re-raised picture box events. The image ones carry
        /// PropertyImageEventArgs with the layout rectangle and the image's pixel size; the mouse
        /// ones pass the picture box's MouseEventArgs unchanged.
        /// </summary>
        public delegate void ImagePaintedHandler(object sender, PropertyImageEventArgs e);
        public delegate void ImageClickHandler(object sender, PropertyImageEventArgs e);
        public delegate void ImageDoubleClickHandler(object sender, PropertyImageEventArgs e);
        public delegate void ImageMouseDownHandler(object sender, MouseEventArgs e);
        public delegate void ImageMouseUpHandler(object sender, MouseEventArgs e);
        public delegate void ImageMouseMoveHandler(object sender, MouseEventArgs e);
        public delegate void ImageMouseDoubleClickHandler(object sender, MouseEventArgs e);

        #region Constructor

        /// <summary>
        /// Creates the label collection bound to this panel first, then forces a borderless
        /// transparent base, adds the hidden PictureBox as a child control and wires its events to
        /// the forwarding handlers further down.
        /// </summary>
        public xPanelLabels():base()
        {
            this._my_LabelsCollection = new LabelsCollection(this);

            base.BorderStyle = BorderStyle.None;
            this.BackColor = Color.Transparent;

            // The PictureBox scales the image inside whatever bounds Paint_Image gives it, and
            // stays hidden until _Image receives a non-null image.
            this._pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this._pictureBox.Visible = false;

            this.Controls.Add(this._pictureBox);

            this._pictureBox.Paint += new PaintEventHandler(_pictureBox_Paint);
            this._pictureBox.Click += new EventHandler(_pictureBox_Click);
            this._pictureBox.DoubleClick += new EventHandler(_pictureBox_DoubleClick);
            this._pictureBox.MouseDown += new MouseEventHandler(_pictureBox_MouseDown);
            this._pictureBox.MouseUp += new MouseEventHandler(_pictureBox_MouseUp);
            this._pictureBox.MouseDoubleClick += new MouseEventHandler(_pictureBox_MouseDoubleClick);
            this._pictureBox.MouseMove += new MouseEventHandler(_pictureBox_MouseMove);

            base.Resize += new EventHandler(_xPanel_Resize);

            this._saveWidth  = base.Width;
            this._saveHeight = base.Height;

        }
        #endregion


        #region Variables
                
        /// <summary>
        /// Radius handed to the rounded-rectangle helper; only the FullShape type uses it.
        /// </summary>
        private int _my_CornerRadius = 20;
        private int _saveWidth = -1;
        private int _saveHeight = -1;

        private Color _my_BorderColor = Color.Black;
        private int _my_BorderWidth;
        /// <summary>
        /// Corner flags for the rounded rectangle, rebuilt from the four booleans below by
        /// Get_Corners on every paint that draws a shape, so the initial value is overwritten
        /// before first use.
        /// </summary>
        private cls_RoundedRectangle.RectangleCorners _my_Corners = cls_RoundedRectangle.RectangleCorners.All;
        private bool     _my_CornerIsTopLeft = true;
        private bool     _my_CornerIsTopRight = true;
        private bool     _my_CornerIsBottomRight = true;
        private bool     _my_CornerIsBottomLeft = true;
        

        /// <summary>
        /// Both start as the empty Color; an empty gradient color makes Paint_Gradient_Backcolor
        /// derive both gradient ends from _my_BackColor.
        /// </summary>
        private Color _my_BackColor = new Color();
        private Color _my_BackColorGradient = new Color();
        private LinearGradientMode _my_GradientMode = LinearGradientMode.Vertical;
        /// <summary>
        /// Amounts passed to ControlPaint.Light and ControlPaint.Dark when gradient colors are
        /// derived automatically; a negative dark amount switches that end to Light instead.
        /// </summary>
        private float _my_GradientAdjustIndexLight = 0.5f;
        private float _my_GradientAdjustIndexDark = 0.5f;
        private bool _my_GradientUseAutoColor = true;

        private ENUM_TypeShape _my_ShapeType = ENUM_TypeShape.FullShape;

        private PictureBox _pictureBox = new PictureBox();
        /// <summary>
        /// Width divided by height of the current image, or -1 when there is none; _SizeWidth and
        /// _SizeHeight use it in Ratio mode. Example: a 640x480 image gives about 1.333.
        /// </summary>
        private Double _ImageRatio = -1;
        private ContentAlignment _my_ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;

        /// <summary>
        /// Percentage of the image's own size used in Zoom mode before Paint_Image shrinks it to
        /// fit.
        /// </summary>
        private int _my_ImageZoom = 100;
        /// <summary>
        /// Percentage of the padded area the image may reach in Fit mode, clamped to 0..100 by its
        /// setter.
        /// </summary>
        private int _my_ImageSizeFit = 100;
        /// <summary>
        /// Bounds given to the PictureBox by the last Paint_Image call; an empty rectangle until
        /// the panel has painted with an image.
        /// </summary>
        private Rectangle _my_ImageRectangle = new Rectangle();

        #endregion

                
        #region Property TopParent
        private xPanelLabels _TopParent = null;

        #endregion


        #region Property CornerRadius
        /// <summary>
        /// Corner radius of the shape
        /// </summary>
        [Description("CornerRadius")]
        [DefaultValue(20)]
        [Category("Shape Panel")]
        public int _CornerRadius
        {
            set
            {
                this._my_CornerRadius = value;
                this.Invalidate();
            }
            get
            {
                return this._my_CornerRadius;
            }

        }
        #endregion

        #region Property BackColor
        /// <summary>
        /// BackColor of the shape
        /// </summary>
        [Description("BackColor of the shape")]
        [Category("Shape Panel")]
        public Color _BackColor
        {
            set
            {
                this._my_BackColor = value;
                this.Invalidate();
            }
            get
            {
                return this._my_BackColor;
            }

        }
        #endregion

        #region Property BackColorGradient
        /// <summary>
        /// Gradient BackColor of the shape
        /// </summary>
        [Description("Gradient BackColor of the shape")]
        [Category("Shape Panel")]
        public Color _BackColorGradient
        {
            set
            {
                this._my_BackColorGradient = value;
                this.Invalidate();
            }
            get
            {
                return this._my_BackColorGradient;
            }

        }
        #endregion

        #region Property BackColorGradientUse
        /// <summary>
        /// Used Gradient BackColor for the shape
        /// </summary>
        [Description("Used Gradient BackColor for the shape")]
        [DefaultValue(false)]
        [Category("Shape Panel")]
        public bool _BackColorUseGradient
        {
            // When false the shape is filled solid with _BackColor and every gradient setting is
            // ignored.
            set
            {
                this._my_BackColorUseGradient = value;
                this.Invalidate();
            }
            get
            {
                return this._my_BackColorUseGradient;
            }
        }
        private bool _my_BackColorUseGradient = false;

        #endregion

        #region Property BorderColor
        /// <summary>
        /// BorderColor of the shape
        /// </summary>
        [Category("Shape Panel")]
        [Description("BorderColor of the shape")]
        public Color _BorderColor
        {
            set
            {
                this._my_BorderColor = value;
                this.Invalidate();
            }
            get
            {
                return this._my_BorderColor;
            }

        }
        #endregion

        #region Property BorderWidth
        /// <summary>
        /// Width of the Border
        /// </summary>
        [Description("Width of the Border")]
        [DefaultValue(0)]
        [Category("Shape Panel")]
        public int _BorderWidth
        {
            // Negative widths are clamped to 0, which Paint_Border turns into a zero-width pen of
            // the empty Color.
            set
            {
                this._my_BorderWidth = value;
                if (this._my_BorderWidth < 0)
                {
                    this._my_BorderWidth = 0;
                }
                this.Invalidate();
            }
            get
            {
                return this._my_BorderWidth;
            }

        }
        #endregion

        #region Property CornerIsTopLeft
        /// <summary>
        /// Corners of the shape
        /// </summary>
        [DefaultValue(true)]
        [Description("Corners of the shape")]
        [Category("Shape Panel")]
        public bool _CornerIsTopLeft
        {
            set
            {
                // Each corner flag is read by Get_Corners on the next paint; clearing one leaves
                // that corner's flag out of the set passed to DrawRoundedRectangle.
                this._my_CornerIsTopLeft = value;
                this.Invalidate();
            }
            get
            {
                return this._my_CornerIsTopLeft;
            }

        }
        #endregion

        #region Property CornerIsTopRight
        /// <summary>
        /// Corners of the shape
        /// </summary>
        [DefaultValue(true)]
        [Description("Corners of the shape")]
        [Category("Shape Panel")]
        public bool _CornerIsTopRight
        {
            set
            {
                this._my_CornerIsTopRight = value;
                this.Invalidate();
            }
            get
            {
                return this._my_CornerIsTopRight;
            }

        }
        #endregion

        #region Property CornerIsBottomLeft
        /// <summary>
        /// Corners of the shape
        /// </summary>
        [DefaultValue(true)]
        [Description("Corners of the shape")]
        [Category("Shape Panel")]
        public bool _CornerIsBottomLeft
        {
            set
            {
                this._my_CornerIsBottomLeft = value;
                this.Invalidate();
            }
            get
            {
                return this._my_CornerIsBottomLeft;
            }

        }
        #endregion

        #region Property CornerIsBottomRight
        /// <summary>
        /// Corners of the shape
        /// </summary>
        [DefaultValue(true)]
        [Description("Corners of the shape")]
        [Category("Shape Panel")]
        public bool _CornerIsBottomRight
        {
            set
            {
                this._my_CornerIsBottomRight = value;
                this.Invalidate();
            }
            get
            {
                return this._my_CornerIsBottomRight;
            }

        }
        #endregion
        
        #region Property GradientMode
        /// <summary>
        /// Gradient mode of the Shape
        /// </summary>
        [DefaultValue(LinearGradientMode.Vertical)]
        [Category("Shape Panel")]
        [Description("Gradient mode of the Shape")]
        public LinearGradientMode _GradientMode
        {
            set
            {
                this._my_GradientMode = value;
                this.Invalidate();
            }
            get
            {
                return this._my_GradientMode;
            }

        }
        #endregion

        #region Property GradientAdjustIndexLight
        /// <summary>
        /// Index (float) light gradient backColor for the shape
        /// </summary>
        [Description("Index (float) light gradient backColor for the shape")]
        [Category("Shape Panel")]
        public float _GradientAdjustIndexLight
        {
            set
            {
                // Only read when gradients are on and the colors are derived automatically.
                this._my_GradientAdjustIndexLight = value;
                this.Invalidate();
            }
            get
            {
                return this._my_GradientAdjustIndexLight;
            }

        }
        #endregion

        #region Property GradientAdjustIndexDark
        /// <summary>
        /// Index (float) dark gradient backColor for the shape
        /// </summary>
        [Category("Shape Panel")]
        [Description("Index (float) dark gradient backColor for the shape")]
        public float _GradientAdjustIndexDark
        {
            set
            {
                this._my_GradientAdjustIndexDark = value;
                this.Invalidate();
            }
            get
            {
                return this._my_GradientAdjustIndexDark;
            }

        }
        #endregion


        #region Property GradientUseAutoColor
        /// <summary>
        /// Calculate the color of the gradient backcolor
        /// </summary>
        [DefaultValue(true)]
        [Category("Shape Panel")]
        [Description("Calculate the color of the gradient backcolor")]
        public bool _GradientUseAutoColor
        {
            // When true, or when _BackColorGradient is empty, both gradient ends are derived from
            // _BackColor and _BackColorGradient is ignored.
            set
            {
                this._my_GradientUseAutoColor = value;
                this.Invalidate();
            }
            get
            {
                return this._my_GradientUseAutoColor;
            }

        }
        #endregion

        #region Property ShapeType

        /// <summary>
        /// Type of the Shape
        /// </summary>
        [Category("Shape Panel")]
        [Description("Type of the Shape")]
        [DefaultValue(ENUM_TypeShape.FullShape)]
        public ENUM_TypeShape _ShapeType
        {
            // None skips the shape and also the one-pixel shrink of the drawing rectangle, so
            // image and text then lay out against the full client area.
            set
            {
                this._my_ShapeType = value;
                this.Invalidate();
            }
            get
            {
                return this._my_ShapeType;
            }
        }

        #endregion

        
        #region Property Image
        /// <summary>
        /// Background image
        /// </summary>
        [Description("Background image")]
        [Category("Shape Panel")]
        public Image _Image
        {
            // Recomputes the aspect ratio, hands the image to the PictureBox and shows the
            // PictureBox only for a non-null image. The PictureBox bounds are set later by
            // Paint_Image when the panel paints.
            set
            {
                this._my_Image = value;
                if (this._my_Image == null)
                {
                    this._ImageRatio = -1;
                }
                else
                {
                    // Cast to double before dividing so the ratio keeps its fraction; integer
                    // division would turn 640/480 into 1.
                    this._ImageRatio = (double)this._my_Image.Width / (double)this._my_Image.Height;
                }
                this._pictureBox.Image = this._my_Image;
                this._pictureBox.Visible = (this._my_Image != null);
            }
            get
            {
                return this._my_Image;
            }

        }
        #endregion

        #region Property ImageAlign
        /// <summary>
        /// Image align
        /// </summary>
        [DefaultValue(System.Drawing.ContentAlignment.MiddleCenter)]
        [Category("Shape Panel")]
        [Description("Image align")]
        public ContentAlignment _ImageAlign
        {
            set
            {
                this._my_ImageAlign = value;
                this.Invalidate();
            }
            get
            {
                return this._my_ImageAlign;
            }

        }
        #endregion

        #region Property ImagePadding
        /// <summary>
        /// Image padding
        /// </summary>
        [Description("Image padding")]
        [Category("Shape Panel")]
        [DefaultValue(0)]
        public int _ImagePadding
        {
            // Unclamped. Paint_Image subtracts it twice from each dimension for the padded area
            // and uses it as an offset for edge alignments.
            set
            {
                this._my_ImagePadding = value;
                this.Invalidate();

            }
            get
            {
                return this._my_ImagePadding;
            }
        }
        #endregion

        #region Property ImageSizeMode
        /// <summary>
        /// Image size mode
        /// </summary>
        [DefaultValue(ENUM_SizeMode.Zoom)]
        [Category("Shape Panel")]
        [Description("Image size mode")]
        public ENUM_SizeMode _ImageSizeMode
        {
            // Switching to Ratio resizes the panel width from its current height, so the panel
            // takes the image's aspect ratio at once.
            set
            {
                this._my_ImageSizeMode = value;
                if (this._my_ImageSizeMode == ENUM_SizeMode.Ratio && this.Height > 0)
                {
                    _SizeHeight(this.Height);
                }
                this.Invalidate();
            }
            get
            {
                return this._my_ImageSizeMode;
            }

        }
        #endregion

        #region property ImageSizeZoom
        /// <summary>
        /// Image zoom
        /// </summary>
        [Description("Image zoom")]
        [Category("Shape Panel")]
        [DefaultValue(100)]
        public int _ImageSizeZoom
        {
            set
            {
                // Negative zooms clamp to 0; values above 100 are kept and reduced in Paint_Image
                // only when the enlarged image would not fit.
                this._my_ImageZoom = value;
                if (this._my_ImageZoom < 0)
                {
                    this._my_ImageZoom = 0;
                }
                this.Invalidate();
            }
            get
            {
                return this._my_ImageZoom;
            }
        }
        #endregion

        #region Property ImageSizeFit
        /// <summary>
        /// Image fit percentage
        /// </summary>
        [DefaultValue(100)]
        [Category("Shape Panel")]
        [Description("Image zoom")]
        public int _ImageSizeFit
        {
            set
            {
                // The clamped value is what gets stored. Example: 150 stores 100 and -5 stores 0.
                this._my_ImageSizeFit = value;
                if (value < 0)
                {
                    this._my_ImageSizeFit = 0;
                }
                else if (value > 100)
                {
                    this._my_ImageSizeFit = 100;
                }
                this.Invalidate();
            }
            get
            {
                return this._my_ImageSizeFit;
            }
        }
        #endregion

        #region Property ImageRectangle
        /// <summary>
        /// Image rectangle
        /// </summary>
        [Category("Shape Panel")]
        [Description("Image rectangle")]
        public Rectangle _ImageRectangle
        {
            // Read-only view of the bounds computed during the last paint.
            get
            {
                return this._my_ImageRectangle;
            }
        }
        #endregion

        #region Property ImageTooltip
        /// <summary>
        /// Image tooltip
        /// </summary>
        [Category("Shape Panel")]
        [Description("Image zoom")]
        [DefaultValue(100)]
        public string _ImageTooltip
        {
            set
            {
                // Null or whitespace text drops the tooltip reference. Any other text disposes the
                // previous ToolTip, creates a new one and attaches the text to the PictureBox, so
                // the tip shows only over the image.
                this._my_ImageTooltip = value;
                if (string.IsNullOrWhiteSpace(this._my_ImageTooltip))
                {
                    this._ToolTip = null;
                }
                else
                {
                    if (this._ToolTip != null)
                    {
                        this._ToolTip.Dispose();
                    }

                    this._ToolTip = new ToolTip();
                    this._ToolTip.SetToolTip(this._pictureBox, this._my_ImageTooltip);
                }
                
                this.Invalidate();
            }
            get
            {
                return this._my_ImageTooltip;
            }
        }
        #endregion

        #region Property Labels
        /// <summary>
        /// Texts
        /// </summary>
        [Description("Texts")]
        [Category("Shape Panel")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LabelsCollection _Labels
        {
            // The getter returns the live collection, which the designer serializes item by item
            // because of the Content visibility attribute.
            get { return this._my_LabelsCollection; }
            set { this._my_LabelsCollection = value; this.Invalidate(); }
        }
        #endregion

        #region Events

        public event ImagePaintedHandler _ImagePainted;
        /// <summary>
        /// Raises _ImagePainted with the given sender; the forwarding handlers further down pass
        /// the panel itself.
        /// </summary>
        protected virtual void OnImagePainted(object sender, PropertyImageEventArgs e)
        {
            if (this._ImagePainted != null)
            {
                this._ImagePainted(sender, e);
            }
        }

        public event ImageClickHandler _ImageClick;
        protected virtual void OnImageClick(object sender, PropertyImageEventArgs e)
        {
            if (this._ImageClick != null)
            {
                this._ImageClick(sender, e);
            }
        }

        public event ImageDoubleClickHandler _ImageDoubleClick;
        protected virtual void OnImageDoubleClick(object sender, PropertyImageEventArgs e)
        {
            if (this._ImageDoubleClick != null)
            {
                this._ImageDoubleClick(sender, e);
            }
        }

        public event ImageMouseDownHandler _ImageMouseDown;
        /// <summary>
        /// Coordinates in e are relative to the PictureBox, not the panel, because the args come
        /// straight from it.
        /// </summary>
        protected virtual void OnImageMouseDown(object sender, MouseEventArgs e)
        {
            if (this._ImageMouseDown != null)
            {
                this._ImageMouseDown(sender, e);
            }
        }

        public event ImageMouseMoveHandler _ImageMouseMove;
        protected virtual void OnImageMouseMove(object sender, MouseEventArgs e)
        {
            if (this._ImageMouseMove != null)
            {
                this._ImageMouseMove(sender, e);
            }
        }

        public event ImageMouseUpHandler _ImageMouseUp;
        protected virtual void OnImageMouseUp(object sender, MouseEventArgs e)
        {
            if (this._ImageMouseUp != null)
            {
                this._ImageMouseUp(sender, e);
            }
        }

        public event ImageMouseDoubleClickHandler _ImageMouseDoubleClick;
        protected virtual void OnImageMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this._ImageMouseDoubleClick != null)
            {
                this._ImageMouseDoubleClick(sender, e);
            }
        }       
        #endregion


        #region Events Handlers

        private void _xPanel_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the args from the layout rectangle of the last paint and the image's native pixel
        /// size, then re-raises the event with the panel as sender.
        /// </summary>
        private void _pictureBox_Paint(object sender, PaintEventArgs e)
        {
            PropertyImageEventArgs ev = new PropertyImageEventArgs();
            ev.ImageRectangle = this._my_ImageRectangle;
            ev.ImageHeight = this._my_Image.Height;
            ev.ImageWidth = this._my_Image.Width;

            this.OnImagePainted(this, ev);
        }

        /// <summary>
        /// Same args as the paint notification, so click handlers learn where the image sits
        /// without asking the panel.
        /// </summary>
        private void _pictureBox_Click(object sender, EventArgs e)
        {
            PropertyImageEventArgs ev = new PropertyImageEventArgs();
            ev.ImageRectangle = this._my_ImageRectangle;
            ev.ImageHeight = this._my_Image.Height;
            ev.ImageWidth = this._my_Image.Width;

            this.OnImageClick(this, ev);
        }

        private void _pictureBox_DoubleClick(object sender, EventArgs e)
        {
            PropertyImageEventArgs ev = new PropertyImageEventArgs();
            ev.ImageRectangle = this._my_ImageRectangle;
            ev.ImageHeight = this._my_Image.Height;
            ev.ImageWidth = this._my_Image.Width;

            this.OnImageDoubleClick(this, ev);
        }

        /// <summary>
        /// Mouse events are passed on with their original arguments and only the sender replaced by
        /// the panel.
        /// </summary>
        private void _pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnImageMouseDown(this, e);
        }

        private void _pictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnImageMouseUp(this, e);
        }

        private void _pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnImageMouseMove(this, e);
        }

        private void _pictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnImageMouseDoubleClick(this, e);
        }


        #endregion

        #region Paint
        /// <summary>
        /// Paints in a fixed order: shape fill and outline, then image placement, then labels, so
        /// text lies above the shape. The image itself is drawn by the child PictureBox, not by
        /// this method.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Border style and back color are forced back on every paint, so values set on the
            // base properties from outside last only until the next paint; the shape colors come
            // from _BackColor instead.
            base.BorderStyle = BorderStyle.None;
            this.BackColor = Color.Transparent;

            base.OnPaint(e);
                        
            Rectangle r = this.ClientRectangle;


            if (this._my_ShapeType != ENUM_TypeShape.None)
            {
                // Shrinks by one pixel so lines drawn at r.Right and r.Bottom land on the last
                // visible column and row. Example: a 100x50 client area gives r.Right 99 and
                // r.Bottom 49.
                r.Width--;
                r.Height--;

                // Pen and brush are created per paint; Paint_ShapeLine disposes the pen, and the
                // brush is disposed here after drawing.
                Pen p = this.Paint_Border(e);
                Brush br = this.Paint_Gradient_Backcolor(e, r);
                // Corner flags must be rebuilt before Paint_ShapeLine, which reads _my_Corners.
                this._my_Corners = this.Get_Corners();

                this.Paint_ShapeLine(e, p, br, r);
                br.Dispose();
            }
            
            // Image and text run even when ShapeType is None, using the unshrunk rectangle in that
            // case.
            this.Paint_Image(e, r);
            this.Paint_Text(e, r);

        }
        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the image assigned through _Image whoever created it, so the panel takes
        /// ownership of that image. This happens for both values of disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this._my_Image != null)
            {
                this._my_Image.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion


        /// <summary>
        /// Builds the outline pen from the border settings. A width of 0 gives a zero-width pen of
        /// the empty Color, an empty border color falls back to black, and otherwise the chosen
        /// color is used. Paint_ShapeLine disposes the pen.
        /// </summary>
        private Pen Paint_Border(PaintEventArgs e)
        {
            Pen p;
            int w;
            
            w = this._my_BorderWidth;

            if (this._my_BorderWidth == 0)
            {
                p = new Pen(new Color(), w);
            }
            else if (this._my_BorderColor.IsEmpty)
            {
                p = new Pen(Color.Black, w);
            }
            else
            {
                p = new Pen(this._my_BorderColor, w);
            }

            return (p);
        }

        /// <summary>
        /// Returns a solid brush of _BackColor unless gradients are on. In gradient mode the two
        /// colors are either both derived from _BackColor through ControlPaint or taken as
        /// _BackColor and _BackColorGradient, and the brush spans r in the chosen
        /// LinearGradientMode.
        /// </summary>
        private Brush Paint_Gradient_Backcolor(PaintEventArgs e, Rectangle r)
        {
            Brush br;
            Color c1, c2;
            
            if (!this._my_BackColorUseGradient)
            {
                br = new SolidBrush(this._my_BackColor);
            }
            else
            {
                if (this._my_BackColorGradient.IsEmpty || this._my_GradientUseAutoColor)
                {
                    c1 = ControlPaint.Light(this._my_BackColor, this._my_GradientAdjustIndexLight);
                    // A negative dark amount is routed through ControlPaint.Light, so both ends
                    // are lightened, each by its own amount.
                    if (this._my_GradientAdjustIndexDark < 0)
                    {
                        c2 = ControlPaint.Light(this._my_BackColor, this._my_GradientAdjustIndexDark);
                    }
                    else
                    {
                        c2 = ControlPaint.Dark(this._my_BackColor, this._my_GradientAdjustIndexDark);
                    }
                }
                else
                {
                    c1 = this._my_BackColor;
                    c2 = this._my_BackColorGradient;
                }

                br = new LinearGradientBrush(r, c1, c2, this._my_GradientMode);
            }
            
            return (br);
        }

        /// <summary>
        /// Starts from None and ORs in one flag per enabled corner. Example: only top-left and
        /// top-right set gives TopLeft | TopRight.
        /// </summary>
        private cls_RoundedRectangle.RectangleCorners Get_Corners()
        {
            cls_RoundedRectangle.RectangleCorners Corners = cls_RoundedRectangle.RectangleCorners.None;
            
            if (this._my_CornerIsTopLeft)
            {
                Corners = Corners | cls_RoundedRectangle.RectangleCorners.TopLeft;
            }

            if (this._my_CornerIsTopRight)
            {
                Corners = Corners | cls_RoundedRectangle.RectangleCorners.TopRight;
            }

            if (this._my_CornerIsBottomRight)
            {
                Corners = Corners | cls_RoundedRectangle.RectangleCorners.BottomRight;
            }

            if (this._my_CornerIsBottomLeft)
            {
                Corners = Corners | cls_RoundedRectangle.RectangleCorners.BottomLeft;
            }
            return (Corners);
        }

        /// <summary>
        /// FullShape fills and strokes a rounded rectangle through the shared helper, and the Line
        /// types draw one edge of r with the pen only, leaving the brush unused. The pen is
        /// disposed here whatever the shape type.
        /// </summary>
        private void Paint_ShapeLine(PaintEventArgs e,Pen p, Brush br, Rectangle r)
        {
            int radius;
                        

            switch (this._my_ShapeType)
            {
                case ENUM_TypeShape.FullShape: 
                    // Copied into a local because the helper takes the radius by ref, so any
                    // change it makes stays out of _my_CornerRadius.
                    radius = this._my_CornerRadius;
                    cls_RoundedRectangle.DrawRoundedRectangle(e.Graphics, r, ref radius , p, br, this._my_Corners);
                    break;

                case ENUM_TypeShape.LineLeft:
                    e.Graphics.DrawLine(p, r.X, r.Y , r.X, r.Bottom);
                    break;

                case ENUM_TypeShape.LineTop:
                    e.Graphics.DrawLine(p, r.X, r.Y, r.Right, r.Y);
                    break;

                case ENUM_TypeShape.LineRight:
                    e.Graphics.DrawLine(p, r.Right, r.Y, r.Right, r.Bottom);
                    break;

                case ENUM_TypeShape.LineBottom:
                    e.Graphics.DrawLine(p, r.X, r.Bottom, r.Right, r.Bottom);
                    break;
            }
            p.Dispose();
        }

        /// <summary>
        /// Computes the image size for the current size mode, positions it by _ImageAlign, then
        /// moves and resizes the PictureBox and records the result in _my_ImageRectangle. With no
        /// image it does nothing and the previous bounds stay.
        /// </summary>
        private void Paint_Image(PaintEventArgs e, Rectangle r )
        {
            int x, y, w, h;
            Rectangle ir;
            
            if (this._my_Image != null)
            {
                // ir is r minus the padding on every side, anchored at (padding, padding); only
                // Fit and Ratio size against it. Example: r 200x100 with padding 10 gives ir at
                // 10,10 with size 180x80.
                x = this._my_ImagePadding;
                y = this._my_ImagePadding;
                w = r.Width - (2 * this._my_ImagePadding);
                h = r.Height - (2 * this._my_ImagePadding);

                ir = new Rectangle(x, y, w, h);
                
                // x and y are reset and w and h start at the image's native size, which is what a
                // size mode outside the switch keeps.
                y = 0;
                x = 0;
                w = this._my_Image.Width;
                h = this._my_Image.Height;

                switch(this._my_ImageSizeMode)
                {
                    // Starts at the zoom percentage and lowers it one percent at a time until the
                    // image fits all of r, with padding ignored. Example: a 400x200 image at zoom
                    // 100 in a 300x300 r stops at zoom 75 with 300x150.
                    case ENUM_SizeMode.Zoom:
                        int zoom = this._my_ImageZoom;
                        try
                        {
                            // Integer math truncates. Example: a 333-pixel width at 50 percent
                            // gives 166.
                            w = this._my_Image.Width * zoom / 100;
                            h = this._my_Image.Height * zoom / 100;
                        }
                        catch (Exception)
                        {
                            w = this._my_Image.Width;
                            h = this._my_Image.Height;
                        }
                        while (w > r.Width || h > r.Height)
                        {
                            zoom--;                         
                            try
                            {
                                w = this._my_Image.Width * zoom / 100;
                                h = this._my_Image.Height * zoom / 100;
                            }
                            catch (Exception)
                            {
                                w = this._my_Image.Width - this._my_ImagePadding;
                                h = this._my_Image.Height - this._my_ImagePadding;
                                break;
                            }
                        }
                        break;

                    // Grows the percentage from 1 until either dimension reaches its target share
                    // of ir, then steps back one so the image stays just under it. Example: ir
                    // 200x100, fit 100 and a 400x100 image reach width 200 at 50 percent, so 49
                    // percent gives 196x49.
                    case ENUM_SizeMode.Fit:

                        int fit = this._my_ImageSizeFit;
                        int rw,rh;

                        // Targets for the loop; if either is 0 the loop never runs and the image
                        // ends at 0x0.
                        rw = ir.Width * fit / 100;
                        rh = ir.Height * fit / 100;

                        w = 0;
                        h = 0;
                        fit = 0;

                        while ( (w < rw) && (h < rh))
                        {
                            fit++;
                            try
                            {
                                w = (this._my_Image.Width * fit) / 100;
                                h = (this._my_Image.Height * fit) / 100;
                            }
                            catch(Exception )
                            {
                                w = this._my_Image.Width - this._my_ImagePadding;
                                h = this._my_Image.Height - this._my_ImagePadding;
                                break;
                            }
                        }
                        // fit is 0 only when the loop did not run, and w and h then stay 0.
                        if (fit > 0)
                        {
                            fit--;
                            try
                            {
                                w = this._my_Image.Width * fit / 100;
                                h = this._my_Image.Height * fit / 100;
                            }
                            catch (Exception)
                            {
                                w = this._my_Image.Width - this._my_ImagePadding;
                                h = this._my_Image.Height - this._my_ImagePadding;
                            }
                        }
                        break;

                    // Ratio stretches the image to ir exactly; it keeps its proportions only when
                    // _SizeWidth or _SizeHeight has sized the panel to the image ratio.
                    case ENUM_SizeMode.Ratio:
                        w = ir.Width;
                        h = ir.Height;
                        break;
                    default:
                        break;
                }
                // Positions within r: edge alignments are offset by the padding and centred axes
                // ignore it. Example: BottomRight with r 200x100, a 60x40 image and padding 5
                // places it at 135,55.
                switch (this._my_ImageAlign)
                {
                    case ContentAlignment.BottomCenter :
                        y = r.Height - h - this._my_ImagePadding;
                        x = (r.Width - w) / 2;
                        break;
                    case ContentAlignment.BottomLeft :
                        y = r.Height - h - this._my_ImagePadding;
                        x = this._my_ImagePadding;
                        break;
                    case ContentAlignment.BottomRight :
                        y = r.Height - h - this._my_ImagePadding;
                        x = r.Width - w - this._my_ImagePadding;
                        break;
                    case ContentAlignment.MiddleCenter :
                        y = (r.Height - h) / 2;
                        x = (r.Width - w) / 2;
                        break;
                    case ContentAlignment.MiddleLeft :
                        y = (r.Height - h) / 2;
                        x = this._my_ImagePadding;
                        break;
                    case ContentAlignment.MiddleRight :
                        y = (r.Height - h) / 2;
                        x = r.Width - w - this._my_ImagePadding;
                        break;
                    case ContentAlignment.TopCenter :
                        y = this._my_ImagePadding;
                        x = (r.Width- w) / 2;
                        break;
                    case ContentAlignment.TopLeft :
                        y = this._my_ImagePadding;
                        x = this._my_ImagePadding ;
                        break;
                    case ContentAlignment.TopRight :
                        y = this._my_ImagePadding;
                        x = r.Width - w - this._my_ImagePadding;
                    break;
                    
                }

                // Moving the PictureBox here is what places the image on screen; the box draws the
                // image itself, scaled by its Zoom SizeMode, inside these bounds.
                this._pictureBox.Top = y;
                this._pictureBox.Left = x;
                this._pictureBox.Width = w;
                this._pictureBox.Height = h;
                this._my_ImageRectangle = new Rectangle(x,y,w,h);
            }
        }

        /// <summary>
        /// Draws each visible label with non-blank text at an anchor taken from its alignment and
        /// padding, optionally over a filled rectangle of its back color. Labels are drawn in
        /// collection order, so later ones overlap earlier ones.
        /// </summary>
        private void Paint_Text(PaintEventArgs e, Rectangle r)
        {

            int Top, Right, ypos, xpos;
            Size Size_Text;
            StringFormat m_sf;
            Brush NewBrush;
                       
            foreach(Labels l in this._Labels)
            {
                // Blank or hidden labels are skipped entirely, including their back-color
                // rectangle.
                if (!string.IsNullOrWhiteSpace(l._Text) & l._Visible == true)
                {
                    Top = 0;
                    Right = 0;
                    ypos = 0;
                    xpos = 0;

                    // A label with no font takes the panel's Font, and the assignment is kept on
                    // the label, so later paints reuse that Font object even if the panel's Font
                    // is replaced.
                    if (l._Font == null)
                    {
                        l._Font = this.Font; 
                    }

                    // This size only places the back-color rectangle; the text itself is
                    // positioned by the anchor point and the StringFormat.
                    Size_Text = _GetTextSize(l._Text, l._Font);

                    m_sf = new StringFormat();

                    // Top and Right form the point passed to DrawString, and the StringFormat
                    // alignment decides on which side of that point the text is laid out. xpos and
                    // ypos are the top-left of the back-color rectangle. Padding moves the anchor
                    // by its full value and the rectangle mostly by half.
                    switch (l._TextAlign)
                    {
                        // Example: r 200x100, text 60x20 and padding 10 give an anchor of 100,90
                        // and a back rectangle starting at 70,75; centred text gets no horizontal
                        // padding.
                        case ContentAlignment.BottomCenter:
                            Top = r.Height;
                            Right = r.Width / 2;
                            ypos = r.Height - Size_Text.Height;
                            xpos = (r.Width - Size_Text.Width) / 2;

                            m_sf.LineAlignment = StringAlignment.Far;
                            m_sf.Alignment = StringAlignment.Center;

                            Top -= l._Padding;
                            ypos -= l._Padding / 2;
                            
                            break;

                        case ContentAlignment.BottomLeft:
                            Top = r.Height;
                            Right = 0;
                            ypos = r.Height - Size_Text.Height;
                            xpos = Right;

                            m_sf.LineAlignment = StringAlignment.Far;
                            m_sf.Alignment = StringAlignment.Near;

                            Top -= l._Padding;
                            Right += l._Padding;
                            ypos -= l._Padding / 2;
                            xpos += l._Padding / 2;
                            break;

                        // Example: r 200x100, text 60x20 and padding 10 give an anchor of 190,90,
                        // with the text ending there, and a back rectangle starting at 135,75.
                        case ContentAlignment.BottomRight:
                            Top = r.Height;
                            Right = r.Width;
                            ypos = r.Height - Size_Text.Height;
                            xpos = r.Width - Size_Text.Width;

                            m_sf.LineAlignment = StringAlignment.Far;
                            m_sf.Alignment = StringAlignment.Far;
                            Top -= l._Padding;
                            Right -= l._Padding;
                            ypos -= l._Padding / 2;
                            xpos -= l._Padding / 2;

                            break;

                        // Centred on both axes, so padding has no effect for this alignment.
                        case ContentAlignment.MiddleCenter:
                            Top = r.Height / 2;
                            Right = r.Width / 2;
                            ypos = (r.Height - Size_Text.Height) / 2;
                            xpos = (r.Width - Size_Text.Width) / 2;
                            m_sf.LineAlignment = StringAlignment.Center;
                            m_sf.Alignment = StringAlignment.Center;
                            break;

                        case ContentAlignment.MiddleLeft:
                            Top = r.Height / 2;
                            Right = 0;
                            ypos = (r.Height - Size_Text.Height) / 2;
                            xpos = Right;
                            m_sf.LineAlignment = StringAlignment.Center;
                            m_sf.Alignment = StringAlignment.Near;

                            Right += l._Padding;
                            xpos += l._Padding / 2;
                            break;

                        case ContentAlignment.MiddleRight:
                            Top = r.Height / 2;
                            Right = r.Width;
                            ypos = (r.Height - Size_Text.Height) / 2;
                            xpos = r.Width - Size_Text.Width;
                            m_sf.LineAlignment = StringAlignment.Center;
                            m_sf.Alignment = StringAlignment.Far;

                            Right -= l._Padding;
                            xpos -= l._Padding / 2;
                            break;

                        // At the top edge the rectangle moves by the full padding vertically, the
                        // same as the anchor.
                        case ContentAlignment.TopCenter:
                            Top = 0;
                            Right = r.Width / 2;
                            ypos = Top;
                            xpos = (r.Width - Size_Text.Width) / 2;
                            m_sf.LineAlignment = StringAlignment.Near;
                            m_sf.Alignment = StringAlignment.Center;

                            Top += l._Padding;
                            ypos += l._Padding;
                            break;

                        case ContentAlignment.TopLeft:
                            Top = 0;
                            Right = 0;
                            ypos = Top;
                            xpos = Right;
                            m_sf.LineAlignment = StringAlignment.Near;
                            m_sf.Alignment = StringAlignment.Near;
                            
                            Top += l._Padding;
                            Right += l._Padding;
                            ypos += l._Padding;
                            xpos += l._Padding / 2;
                            break;

                        case ContentAlignment.TopRight:
                            Top = 0;
                            Right = r.Width;
                            ypos = Top;
                            xpos = r.Width - Size_Text.Width;
                            m_sf.LineAlignment = StringAlignment.Near;
                            m_sf.Alignment = StringAlignment.Far;

                            Top += l._Padding;
                            Right -= l._Padding;
                            ypos += l._Padding;
                            xpos -= l._Padding / 2;

                            break;
                    }

                    // The foreground brush is disposed in the finally block even when drawing
                    // throws.
                    NewBrush = new SolidBrush(l._ForeColor);
                                        
                    try
                    {
                        // An empty back color means no background rectangle is drawn.
                        if (!l._BackColor.IsEmpty)
                        {
                            e.Graphics.FillRectangle(new SolidBrush(l._BackColor),
                                xpos,ypos,Size_Text.Width, Size_Text.Height);
                        }
                        e.Graphics.DrawString(l._Text, l._Font, NewBrush, Right, Top, m_sf);
                    }
                    finally
                    {
                        if (NewBrush != null)
                        {
                            ((IDisposable)NewBrush).Dispose();
                        }
                    }
                }
            }            
        }

        
        #region Labels

        /// <summary>
        /// One text item painted by xPanelLabels. Every setter except _Tag repaints the owning
        /// panel once one is attached, and LabelsCollection attaches the owner when the label is
        /// added, inserted or assigned.
        /// </summary>
        public class Labels
        {
            #region Properties

            /// <summary>
            /// Internal, so only code in this assembly, chiefly the collection, can attach a label
            /// to a panel.
            /// </summary>
            internal xPanelLabels _Parent
            {
                set
                {
                    _my_Parent = value;
                }
                get
                {
                    return _my_Parent;
                }
            }

            #endregion

            #region Variables

            private string _my_Text;
            /// <summary>
            /// The last text that caused a repaint; _Text compares against it to detect changes.
            /// </summary>
            private string _my_Text_Old;
            private ContentAlignment _my_TextAlign = ContentAlignment.MiddleCenter;
            private Color _my_TextForeColor = Color.Black;
            private Color _my_TextBackColor = new Color();
            private bool _my_Visible = true;
            private Font _my_TextFont;
            private int _my_TextPadding;
            private object _my_Tag;

            #endregion


            #region Visible
            /// <summary>
            /// Indicates wether the label is visible
            /// </summary>
            [Description("Indicates wether the label is visible")]
            [DefaultValue(true)]
            [Category("Appearance")]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            public bool _Visible
            {
                set
                {
                    this._my_Visible = value;
                    if (this._Parent != null)
                    {
                        this._Parent.Invalidate();
                    }
                }
                get
                {
                    return (this._my_Visible);
                }
            }
            #endregion

            #region Tag
            /// <summary>
            /// User data attached to the label
            /// </summary>
            [DefaultValue(true)]
            [Description("Indicates wether the label is visible")]
            [Category("Behavior")]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            public object _Tag
            {
                // Free user data; it is neither drawn nor triggers a repaint.
                set
                {
                    this._my_Tag = value;
                }
                get
                {
                    return (this._my_Tag);
                }
            }
            #endregion

            #region Text
            /// <summary>
            /// Text of the Shape
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            [Category("Data")]
            [Description("Text of the Shape")]
            [DefaultValue("")]
            public string _Text
            {
                set
                {
                    // The new text is always stored, but the panel repaints only when it differs
                    // from the last repainted text ignoring case, so a change of letter case alone
                    // does not repaint at once.
                    this._my_Text = value;
                    if (string.Compare(this._my_Text_Old, this._my_Text, true) != 0)
                    {
                        this._my_Text_Old = this._my_Text;
                        if (this._Parent != null)
                        {
                            this._Parent.Invalidate();
                        }
                    }
                }
                get
                {
                    return (this._my_Text);
                }

            }
            #endregion

            #region Property TextAlign
            /// <summary>
            /// Align text of the Shape
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            [Category("Appearance")]
            [DefaultValue(ContentAlignment.MiddleCenter)]
            [Description("Align text of the Shape")]
            public System.Drawing.ContentAlignment _TextAlign
            {
                set
                {
                    this._my_TextAlign = value;
                    if (this._Parent != null)
                    {
                        this._Parent.Invalidate();
                    }
                }
                get
                {
                    return (this._my_TextAlign);
                }

            }
            #endregion

            #region Property BackColor
            /// <summary>
            /// Backcolor used for the Text of the Shape
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            [Category("Color")]
            [Description("Backcolor used for the Text of the Shape")]
            public Color _BackColor
            {
                set
                {
                    this._my_TextBackColor = value;
                    if (this._Parent != null)
                    {
                        this._Parent.Invalidate();
                    }
                }
                get
                {
                    return (this._my_TextBackColor);
                }

            }
            #endregion

            #region Property ForeColor
            /// <summary>
            /// Font color used for the Text of the Shape
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            [Category("Color")]
            [Description("Font color used for the Text of the Shape")]
            public Color _ForeColor
            {
                set
                {
                    this._my_TextForeColor = value;
                    if (this._Parent != null)
                    {
                        this._Parent.Invalidate();
                    }
                }
                get
                {
                    return (this._my_TextForeColor);
                }

            }
            #endregion

            #region Property Padding
            /// <summary>
            /// Pixel used to adjust text poition
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            [Category("Layout")]
            [Description("Pixel used to adjust text poition")]
            [DefaultValue(0)]
            public int _Padding
            {
                set
                {
                    // Unclamped; Paint_Text shows how each alignment applies it.
                    this._my_TextPadding = value;
                    if (this._Parent != null)
                    {
                        this._Parent.Invalidate();
                    }
                }
                get
                {
                    return (this._my_TextPadding);
                }

            }
            #endregion

            #region Property Font
            /// <summary>
            /// Font used for the Text of the Shape
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            [Category("Appearance")]
            [Description("Font used for the Text of the Shape")]
            public Font _Font
            {
                set
                {
                    // Null means the panel's Font is copied in at the next paint.
                    this._my_TextFont = value;
                    if (this._Parent != null)
                    {
                        this._Parent.Invalidate();
                    }
                }
                get
                {
                    return (this._my_TextFont);
                }

            }
            #endregion


            protected xPanelLabels _my_Parent;
        }



        #endregion
        
        #region LabelsCollection

        /// <summary>
        /// Typed list of Labels bound to one panel at construction. The CollectionBase hooks attach
        /// each inserted or assigned label to that panel and repaint it after inserts, sets,
        /// removals and clears.
        /// </summary>
        public class LabelsCollection : System.Collections.CollectionBase
        {
            #region Property TopParent

            protected xPanelLabels _my_TopParent = null;
            public xPanelLabels _TopParent
            {
                get
                {                    
                    return (this._my_TopParent);
                }
            }
            #endregion


            /// <summary>
            /// Internal, so collections are created by the panel with their owner fixed from the
            /// start.
            /// </summary>
            internal LabelsCollection(xPanelLabels this_Parent)
            {
                this._my_TopParent = this_Parent;
            }

            public Labels this[int index]
            {
                get
                {
                    return ((Labels)List[index]);
                }
                set { List[index] = value; }
            }

            public int Add(Labels value)
            {
                // Sets the owner directly; the OnInsert hook run by List.Add sets it again.
                value._Parent = this._my_TopParent;
                return List.Add(value);
            }
            public int IndexOf(Labels value)
            {
                return List.IndexOf(value);
            }
            public void Insert(int index, Labels value)
            {
                // The owner is attached by OnInsert, the same as for Add.
                List.Insert(index, value);
            }
            public void Remove(Labels value)
            {
                List.Remove(value);
            }
            public bool Contains(Labels value)
            {
                return List.Contains(value);
            }
            protected override void OnInsert(int index, Object value)
            {
                ((Labels)value)._Parent = this._my_TopParent;
            }
            protected override void OnInsertComplete(int index, Object value)
            {
                base.OnInsertComplete(index, value);
                if (this._my_TopParent != null) { this._my_TopParent.Invalidate(); }
            }
            protected override void OnClearComplete()
            {
                base.OnClearComplete();
                if (this._my_TopParent != null) { this._my_TopParent.Invalidate(); }
            }
            protected override void OnRemove(int index, Object value)
            {
            }
            protected override void OnRemoveComplete(int index, Object value)
            {
                base.OnRemoveComplete(index, value);
                if (this._my_TopParent != null) { this._my_TopParent.Invalidate(); }
            }
            protected override void OnSet(int index, Object oldValue, Object newValue)
            {
                ((Labels)newValue)._Parent = this._my_TopParent;
            }
            protected override void OnSetComplete(int index, Object oldValue, Object newValue)
            {
                base.OnSetComplete(index, oldValue, newValue);
                if (this._my_TopParent != null) { this._my_TopParent.Invalidate(); }
            }
            /// <summary>
            /// Accepts only objects whose runtime type is exactly Labels, so subclasses of Labels
            /// are rejected too. CollectionBase calls this before inserts and sets, so a rejected
            /// item never reaches the list.
            /// </summary>
            protected override void OnValidate(Object value)
            {
                if (!(value.GetType() == typeof(Labels)))
                {
                    throw new ArgumentException("value must be TextItem.", "value");
                }
            }
        }

        /// <summary>
        /// Arguments for the image events: the layout rectangle from the last paint and the image's
        /// native pixel size. The setters are internal, so only this assembly fills them.
        /// </summary>
        public class PropertyImageEventArgs : EventArgs
        {
            public Rectangle ImageRectangle {get; internal set;}
            public int ImageWidth {get; internal set;}
            public int ImageHeight {get; internal set;}

            public PropertyImageEventArgs() : base()
            {
            }
        }
     

        #endregion

        /// <summary>
        /// Returns 0x0 for null or whitespace text, and otherwise the size TextRenderer.MeasureText
        /// reports for that font, rounded up.
        /// </summary>
        public Size _GetTextSize(string s, Font f)
        {
            Size r = new Size(0, 0);
            SizeF tsize = new SizeF();
            if (!string.IsNullOrWhiteSpace(s))
            {
                tsize = System.Windows.Forms.TextRenderer.MeasureText(s, f);
                r.Width = (int)Math.Ceiling(tsize.Width);
                r.Height = (int)Math.Ceiling(tsize.Height);
            }
            return (r);
        }

        /// <summary>
        /// Sets the width and, in Ratio mode, derives the height as width divided by the image
        /// ratio, rounded up. Example: ratio 2.0 and width 301 give height 151.
        /// </summary>
        public void _SizeWidth(int w)
        {
            this.Width = w;
            if (this._my_ImageSizeMode == ENUM_SizeMode.Ratio)
            {
                double h = this.Width / this._ImageRatio;
                this.Height = (int)Math.Ceiling(h);
            }

            this.Invalidate();

        }

        /// <summary>
        /// Sets the height and, in Ratio mode, derives the width as ratio times height, rounded up.
        /// Example: ratio 1.5 and height 101 give width 152.
        /// </summary>
        public void _SizeHeight(int h)
        {
            this.Height = h;
            if (this._my_ImageSizeMode == ENUM_SizeMode.Ratio)
            {
                double p = this._ImageRatio * this.Height;
                this.Width = (int)Math.Ceiling(p);
            }

            this.Invalidate();
        }


        #region ENUM's

        /// <summary>
        /// Zoom is the enum's zero value, which is what _my_ImageSizeMode starts with.
        /// </summary>
        public enum ENUM_SizeMode
        {
            /// <summary>
            /// user zoom
            /// </summary>
            Zoom,
            /// <summary>
            /// Fit in Panel
            /// </summary>
            Fit,
            /// <summary>
            /// Stretches the image over the padded area; _SizeWidth and _SizeHeight keep the panel
            /// at the image's aspect ratio in this mode.
            /// </summary>
            Ratio
        }
                
        /// <summary>
        /// FullShape draws the filled rounded rectangle; the Line values draw only one edge of the
        /// rectangle with the border pen.
        /// </summary>
        public enum ENUM_TypeShape
        {
            None,
            FullShape,
            LineTop,
            LineLeft,
            LineRight,
            LineBottom
        }
     
        #endregion

        #region Property ImageTooltip

        /// <summary>
        /// Created only when a non-blank tooltip text is set.
        /// </summary>
        private ToolTip _ToolTip = null;
        private string _my_ImageTooltip = null;

        #endregion

        #region Property Image

        private Image _my_Image = null;
        /// <summary>
        /// new ENUM_SizeMode() is the zero value, Zoom.
        /// </summary>
        private ENUM_SizeMode _my_ImageSizeMode = new ENUM_SizeMode();        
        private int _my_ImagePadding = 0;
        
        #endregion

        #region Property Labels
        /// <summary>
        /// Created in the constructor before any other member uses it.
        /// </summary>
        private LabelsCollection _my_LabelsCollection;

        #endregion
    }
    #endregion
}
