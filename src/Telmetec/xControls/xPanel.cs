/*
 * A WinForms panel that paints itself as a filled, optionally rounded rectangle or as a single
 * edge line, with a solid or gradient fill, an image shown in a hosted PictureBox, and a list of
 * text labels drawn on top. Most property setters store a value and call Invalidate, so layout is
 * recomputed on each paint. OnPaint builds a pen and brush, derives the corner mask, draws the
 * shape, places the picture box, then lays out and draws every visible label. Labels belong to a
 * nested collection that points each label back at the panel, so label changes repaint it.
 * Paint_Text stores each label's bounds and background path, which _GetLabelClicked later
 * hit-tests. Events from the picture box are raised again as panel events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Design;

using Telmetec.RoundedRectangles;
using RectangleCorners = Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners;

namespace Telmetec.xControls
{
    #region Designer
    /// <summary>
    /// Panel subclass whose look comes from the underscore-prefixed properties below, not from the
    /// inherited BorderStyle and BackColor; OnPaint resets those two on every paint.
    /// </summary>
    public class xPanel : Panel
    {
        #region Declarations
        /// <summary>
        /// Stroke width for the shape outline or edge line; the setter keeps it at zero or above.
        /// </summary>
        private int _my_BorderWidth;
        /// <summary>
        /// Chooses between a SolidBrush and a LinearGradientBrush in Paint_Gradient_Backcolor.
        /// </summary>
        private bool _my_BackColorUseGradient;
        /// <summary>
        /// Created in the constructor bound to this panel, so labels added through it get this
        /// panel as their parent.
        /// </summary>
        private LabelsCollection _my_LabelsCollection;
        /// <summary>
        /// Text shown by _ToolTip over the picture box; null or whitespace means no tooltip object
        /// exists.
        /// </summary>
        private string _my_ImageTooltip;
        /// <summary>
        /// Image handed to _pictureBox; this panel disposes it in Dispose.
        /// </summary>
        private Image _my_Image;
        /// <summary>
        /// Selects how Paint_Image sizes the picture box: zoom percentage, fit to a share of the
        /// padded area, or fill the padded area.
        /// </summary>
        private ENUM_SizeMode _my_ImageSizeMode;
        /// <summary>
        /// Inset in pixels applied on each side of the image area and on the aligned edges.
        /// </summary>
        private int _my_ImagePadding;
        /// <summary>
        /// Rebuilt by the _ImageTooltip setter each time a non-blank text is set, and disposed when
        /// the text is cleared or replaced.
        /// </summary>
        private ToolTip _ToolTip;

        /// <summary>
        /// Fill color for the shape. It is kept separate from Control.BackColor, which OnPaint
        /// forces to Transparent so the area outside the shape shows the parent.
        /// </summary>
        [Category("Shape Panel"),
          Description("BackColor of the shape")]
        public System.Drawing.Color _BackColor
        {
            get
            {
                return _my_BackColor;
            }
            set
            {
                _my_BackColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Second gradient stop. Paint_Gradient_Backcolor uses it only when the gradient is on,
        /// auto color is off and this color is not empty; otherwise both stops are derived from
        /// _BackColor.
        /// </summary>
        [Category("Shape Panel"),
          Description("Gradient BackColor of the shape")]
        public Color _BackColorGradient
        {
            get
            {
                return _my_BackColorGradient;
            }
            set
            {
                _my_BackColorGradient = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// False paints a flat _BackColor; true paints a LinearGradientBrush over the shape
        /// rectangle in the direction of _GradientMode.
        /// </summary>
        [Category("Shape Panel"),
          Description("Used Gradient BackColor for the shape"),
          DefaultValue(false)]
        public bool _BackColorUseGradient
        {
            get
            {
                return _my_BackColorUseGradient;
            }
            set
            {
                _my_BackColorUseGradient = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Outline color. When the width is positive and this color is empty, Paint_Border uses
        /// black instead.
        /// </summary>
        [Category("Shape Panel"),
          Description("BorderColor of the shape")]
        public System.Drawing.Color _BorderColor
        {
            get
            {
                return _my_BorderColor;
            }
            set
            {
                _my_BorderColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Negative values are clamped to 0. A width of 0 makes Paint_Border build a pen in the
        /// default Color, whose alpha is 0, so nothing visible is stroked.
        /// </summary>
        [Category("Shape Panel"),
          Description("Width of the Border"),
          DefaultValue(0)]
        public int _BorderWidth
        {
            get
            {
                return _my_BorderWidth;
            }
            set
            {
                _my_BorderWidth = value;
                if (_my_BorderWidth < 0)
                {
                    _my_BorderWidth = 0;
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// Each of the four corner flags adds one bit to the mask Get_Corners builds on each paint;
        /// that mask goes to the rounded-rectangle routine for the shape and for label backgrounds.
        /// </summary>
        [Category("Shape Panel"),
          Description("Corners of the shape"),
          DefaultValue(true)]
        public bool _CornerIsTopLeft
        {
            get
            {
                return _my_CornerIsTopLeft;
            }
            set
            {
                _my_CornerIsTopLeft = value;
                this.Invalidate();
            }
        }
        [Category("Shape Panel"),
          Description("Corners of the shape"),
          DefaultValue(true)]
        public bool _CornerIsTopRight
        {
            get
            {
                return _my_CornerIsTopRight;
            }
            set
            {
                _my_CornerIsTopRight = value;
                this.Invalidate();
            }
        }
        [Category("Shape Panel"),
          Description("Corners of the shape"),
          DefaultValue(true)]
        public bool _CornerIsBottomLeft
        {
            get
            {
                return _my_CornerIsBottomLeft;
            }
            set
            {
                _my_CornerIsBottomLeft = value;
                this.Invalidate();
            }
        }
        [Category("Shape Panel"),
          Description("Corners of the shape"),
          DefaultValue(true)]
        public bool _CornerIsBottomRight
        {
            get
            {
                return _my_CornerIsBottomRight;
            }
            set
            {
                _my_CornerIsBottomRight = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Not range-checked here. Paint_ShapeLine passes a copy of it by ref, so whatever the
        /// drawing routine does to that argument never changes this property.
        /// </summary>
        [Category("Shape Panel"),
          Description("CornerRadius"),
          DefaultValue(20)]
        public int _CornerRadius
        {
            get
            {
                return _my_CornerRadius;
            }
            set
            {
                _my_CornerRadius = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Passed to ControlPaint.Dark for the second auto gradient stop; a negative value makes
        /// Paint_Gradient_Backcolor call ControlPaint.Light with it instead.
        /// </summary>
        [Category("Shape Panel"),
          Description("Index (float) dark gradient backColor for the shape")]
        public float _GradientAdjustIndexDark
        {
            get
            {
                return _my_GradientAdjustIndexDark;
            }
            set
            {
                _my_GradientAdjustIndexDark = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Passed to ControlPaint.Light to derive the first auto gradient stop from _BackColor.
        /// </summary>
        [Category("Shape Panel"),
          Description("Index (float) light gradient backColor for the shape")]
        public float _GradientAdjustIndexLight
        {
            get
            {
                return _my_GradientAdjustIndexLight;
            }
            set
            {
                _my_GradientAdjustIndexLight = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// When true, both gradient stops are computed from _BackColor and _BackColorGradient is
        /// ignored even if set.
        /// </summary>
        [Category("Shape Panel"),
          Description("Calculate the color of the gradient backcolor"),
          DefaultValue(true)]
        public bool _GradientUseAutoColor
        {
            get
            {
                return _my_GradientUseAutoColor;
            }
            set
            {
                _my_GradientUseAutoColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Direction given to the LinearGradientBrush; it has no effect unless
        /// _BackColorUseGradient is true.
        /// </summary>
        [Category("Shape Panel"),
          Description("Gradient mode of the Shape"),
          DefaultValue(System.Drawing.Drawing2D.LinearGradientMode.Vertical)]
        public LinearGradientMode _GradientMode
        {
            get
            {
                return _my_GradientMode;
            }
            set
            {
                _my_GradientMode = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Setting the image caches its aspect ratio, gives the image to the picture box and shows
        /// the box only when an image exists. The box's size and position are worked out in
        /// Paint_Image on the next panel paint.
        /// </summary>
        [Category("Shape Panel"),
          Description("Background image")]
        public Image _Image
        {
            get
            {
                return _my_Image;
            }
            set
            {
                _my_Image = value;
                if (_my_Image == null)
                {
                    // -1 marks "no image" for _SizeWidth and _SizeHeight, which divide or multiply
                    // by this ratio in Ratio mode.
                    _ImageRatio = -1;
                }
                else
                {
                    // Width over height as a double, e.g. a 400x200 image gives 2.0, so Ratio mode
                    // sizing makes the panel twice as wide as it is tall.
                    _ImageRatio = (double)_my_Image.Width / (double)_my_Image.Height;
                }
                _pictureBox.Image = _my_Image;
                _pictureBox.Visible = (_my_Image != null);
            }
        }
        /// <summary>
        /// Any of the nine ContentAlignment values; Paint_Image handles each one, applying
        /// _ImagePadding only on the edges the image is aligned to.
        /// </summary>
        [Category("Shape Panel"),
          Description("Image align"),
          DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment _ImageAlign
        {
            get
            {
                return _my_ImageAlign;
            }
            set
            {
                _my_ImageAlign = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// For example, a padding of 10 on a 200x100 panel gives a 180x80 padded area starting at
        /// (10,10).
        /// </summary>
        [Category("Shape Panel"),
          Description("Image padding"),
          DefaultValue(0)]
        public int _ImagePadding
        {
            get
            {
                return _my_ImagePadding;
            }
            set
            {
                _my_ImagePadding = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// The picture box bounds in panel client coordinates as computed by the last Paint_Image;
        /// stays empty until a paint runs with an image set. The picture box event arguments copy
        /// it.
        /// </summary>
        [Category("Shape Panel"),
          Description("Image rectangle")]
        public Rectangle _ImageRectangle
        {
            get
            {
                return _my_ImageRectangle;
            }
        }
        /// <summary>
        /// Percentage of the padded area that Fit mode targets, clamped to 0..100; for example 150
        /// is stored as 100 and -5 as 0.
        /// </summary>
        [Category("Shape Panel"),
          Description("Image zoom"),
          DefaultValue(100)]
        public int _ImageSizeFit
        {
            get
            {
                return _my_ImageSizeFit;
            }
            set
            {
                _my_ImageSizeFit = value;
                if (_my_ImageSizeFit < 0)
                {
                    _my_ImageSizeFit = 0;
                }
                else
                {
                    if (_my_ImageSizeFit > 100)
                    {
                        _my_ImageSizeFit = 100;
                    }
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// Switching to Ratio resizes the panel at once through _SizeHeight with the current
        /// height, so the width is recomputed from the image ratio.
        /// </summary>
        [Category("Shape Panel"),
          Description("Image size mode"),
          DefaultValue(ENUM_SizeMode.Zoom)]
        public ENUM_SizeMode _ImageSizeMode
        {
            get
            {
                return _my_ImageSizeMode;
            }
            set
            {
                _my_ImageSizeMode = value;
                if (_my_ImageSizeMode == ENUM_SizeMode.Ratio)
                {
                    // The resize is skipped for a zero-height panel, leaving its size unchanged.
                    if (this.Height > 0)
                    {
                        _SizeHeight(this.Height);
                    }
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// Starting percentage for Zoom mode; negatives become 0 and there is no upper clamp,
        /// because Paint_Image lowers the percentage until the image fits the panel.
        /// </summary>
        [Category("Shape Panel"),
          Description("Image zoom"),
          DefaultValue(100)]
        public int _ImageSizeZoom
        {
            get
            {
                return _my_ImageZoom;
            }
            set
            {
                _my_ImageZoom = value;
                if (_my_ImageZoom < 0)
                {
                    _my_ImageZoom = 0;
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// Any previous ToolTip is disposed before a new one is made, so at most one tooltip object
        /// is attached to the picture box at a time.
        /// </summary>
        [Category("Shape Panel"),
          Description("Image zoom"),
          DefaultValue(100)]
        public string _ImageTooltip
        {
            get
            {
                return _my_ImageTooltip;
            }
            set
            {
                _my_ImageTooltip = value;

                // Null, empty or whitespace text removes the tooltip entirely rather than showing
                // a blank one.
                if (string.IsNullOrWhiteSpace(_my_ImageTooltip))
                {
                    if (_ToolTip != null)
                    {
                        _ToolTip.Dispose();
                    }
                    _ToolTip = null;
                }
                else
                {
                    if (_ToolTip != null)
                    {
                        _ToolTip.Dispose();
                    }

                    _ToolTip = new ToolTip();
                    // The tooltip is attached to the picture box, not the panel, so it appears
                    // only while the pointer is over the image.
                    _ToolTip.SetToolTip(_pictureBox, _my_ImageTooltip);
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// DesignerSerializationVisibility.Content makes the designer serialize the labels inside
        /// the collection instead of the collection reference. A collection passed to the setter
        /// keeps whatever parent it was built with.
        /// </summary>
        [Category("Shape Panel"),
          DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content),
          Description("Texts")]
        public LabelsCollection _Labels
        {
            get
            {
                return _my_LabelsCollection;
            }
            set
            {
                _my_LabelsCollection = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// None skips the shape entirely, so only the image and labels are painted; the line values
        /// draw one edge with the border pen and no fill.
        /// </summary>
        [Category("Shape Panel"),
          Description("Type of the Shape"),
          DefaultValue(ENUM_TypeShape.FullShape)]
        public ENUM_TypeShape _ShapeType
        {
            get
            {
                return _my_ShapeType;
            }
            set
            {
                _my_ShapeType = value;
                this.Invalidate();
            }
        }
        #endregion

        #region Globals
        /// <summary>
        /// Default radius handed to the rounded-rectangle routine, matching the designer default of
        /// 20.
        /// </summary>
        private int _my_CornerRadius = 20;
        private int _saveWidth = -1;
        private int _saveHeight = -1;
        private System.Drawing.Color _my_BorderColor = System.Drawing.Color.Black;
        /// <summary>
        /// Recomputed only in OnPaint's shape branch, but Paint_Text also uses it for label
        /// backgrounds; with _ShapeType None it keeps its last value, starting as All.
        /// </summary>
        private RectangleCorners _my_Corners = RectangleCorners.All;
        private bool _my_CornerIsTopLeft = true;
        private bool _my_CornerIsTopRight = true;
        private bool _my_CornerIsBottomRight = true;
        private bool _my_CornerIsBottomLeft = true;
        private System.Drawing.Color _my_BackColor;
        private System.Drawing.Color _my_BackColorGradient;
        private LinearGradientMode _my_GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
        private float _my_GradientAdjustIndexLight = 0.5f;
        private float _my_GradientAdjustIndexDark = 0.5f;
        private bool _my_GradientUseAutoColor = true;
        private ENUM_TypeShape _my_ShapeType = ENUM_TypeShape.FullShape;
        /// <summary>
        /// Single child control used to show the image; created with the panel and kept for its
        /// whole life.
        /// </summary>
        private PictureBox _pictureBox = new PictureBox();
        /// <summary>
        /// Width/height of the current image, or -1 while no image is set.
        /// </summary>
        private double _ImageRatio = -1;
        private ContentAlignment _my_ImageAlign = ContentAlignment.MiddleCenter;
        private int _my_ImageZoom = 100;
        private int _my_ImageSizeFit = 100;
        /// <summary>
        /// Written only by Paint_Image and read by _ImageRectangle and the picture box event
        /// arguments.
        /// </summary>
        private Rectangle _my_ImageRectangle = new Rectangle();
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the label collection bound to this panel, makes the panel transparent with no
        /// border, and wires the hidden picture box's events to the panel's own image events.
        /// </summary>
        public xPanel()
        {
            // The collection must exist before any paint, because Paint_Text reads _Labels.Count
            // on every paint.
            _my_LabelsCollection = new LabelsCollection(this);
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BackColor = System.Drawing.Color.Transparent;

            // PictureBoxSizeMode.Zoom makes the box scale the image to its bounds while keeping
            // aspect ratio; Ratio mode in Paint_Image relies on this when it stretches the box
            // over the whole padded area.
            _pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // Hidden until the _Image setter receives a non-null image.
            _pictureBox.Visible = false;
            // As a child control the box is positioned in panel client coordinates, the same ones
            // Paint_Image computes.
            this.Controls.Add(_pictureBox);
            // Each picture box event is forwarded below with the panel as sender, so subscribers
            // see the panel rather than the inner control.
            _pictureBox.Paint += new PaintEventHandler(_pictureBox_Paint);
            _pictureBox.Click += new EventHandler(_pictureBox_Click);
            _pictureBox.DoubleClick += new EventHandler(_pictureBox_DoubleClick);
            _pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(_pictureBox_MouseDown);
            _pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(_pictureBox_MouseUp);
            _pictureBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(_pictureBox_MouseDoubleClick);
            _pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(_pictureBox_MouseMove);
            this.Resize += new EventHandler(_xPanel_Resize);
            _saveWidth = this.Width;
            _saveHeight = this.Height;
        }
        #endregion

        #region Events
        private void _xPanel_Resize(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Runs when the picture box paints, which it does only while visible; the _Image setter
        /// keeps it visible only while an image is set. The arguments carry the last layout
        /// rectangle and the image's pixel size.
        /// </summary>
        private void _pictureBox_Paint(object sender, PaintEventArgs e)
        {
            PropertyImageEventArgs ig = new PropertyImageEventArgs();
            ig.ImageRectangle = _my_ImageRectangle;
            ig.ImageHeight = _my_Image.Height;
            ig.ImageWidth = _my_Image.Width;
            OnImagePainted(this, ig);
        }
        /// <summary>
        /// Same payload as the paint notification, raised through _ImageClick.
        /// </summary>
        private void _pictureBox_Click(object sender, EventArgs e)
        {
            PropertyImageEventArgs ig = new PropertyImageEventArgs();
            ig.ImageRectangle = _my_ImageRectangle;
            ig.ImageHeight = _my_Image.Height;
            ig.ImageWidth = _my_Image.Width;
            OnImageClick(this, ig);
        }
        /// <summary>
        /// Same payload, raised through _ImageDoubleClick.
        /// </summary>
        private void _pictureBox_DoubleClick(object sender, EventArgs e)
        {
            PropertyImageEventArgs ig = new PropertyImageEventArgs();
            ig.ImageRectangle = _my_ImageRectangle;
            ig.ImageHeight = _my_Image.Height;
            ig.ImageWidth = _my_Image.Width;
            OnImageDoubleClick(this, ig);
        }
        /// <summary>
        /// The MouseEventArgs are passed on unchanged, so their X and Y are relative to the picture
        /// box, not to the panel.
        /// </summary>
        private void _pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            OnImageMouseDown(this, e);
        }
        private void _pictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            OnImageMouseUp(this, e);
        }
        private void _pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            OnImageMouseMove(this, e);
        }
        private void _pictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OnImageMouseDoubleClick(this, e);
        }
        #endregion

        #region Class PropertyImageEventArgs
        /// <summary>
        /// Payload for the image paint and click events; the setters are internal, so only code in
        /// this assembly fills it.
        /// </summary>
        public class PropertyImageEventArgs : System.EventArgs
        {
            /// <summary>
            /// Picture box bounds in panel client coordinates at the last layout.
            /// </summary>
            public Rectangle ImageRectangle { get; internal set; }
            /// <summary>
            /// Pixel size of the source image, not of the displayed box.
            /// </summary>
            public int ImageWidth { get; internal set; }
            public int ImageHeight { get; internal set; }

            public PropertyImageEventArgs()
            {
                ImageRectangle = this.ImageRectangle;
                ImageWidth = this.ImageWidth;
                ImageHeight = this.ImageHeight;
            }
        }
        #endregion

        #region Class LabelsCollection
        /// <summary>
        /// Typed list of labels built on CollectionBase. Its hooks set each inserted or replaced
        /// label's parent to the owning panel and invalidate that panel after every insert, set,
        /// remove and clear.
        /// </summary>
        public class LabelsCollection : System.Collections.CollectionBase
        {
            /// <summary>
            /// Owning panel, fixed at construction; the constructor is internal, so outside code
            /// gets a collection only from a panel.
            /// </summary>
            protected xPanel _my_TopParent;
            public xPanel _TopParent
            {
                get
                {
                    return _my_TopParent;
                }
            }

            internal LabelsCollection(xPanel this_Parent)
            {
                _my_TopParent = this_Parent;
            }

            /// <summary>
            /// Access by position. Going through List means CollectionBase runs OnValidate, OnSet
            /// and OnSetComplete, so an assigned label is type-checked, re-parented and repainted.
            /// </summary>
            public xPanelLabels this[int index]
            {
                // Indexer declaration
                get
                {
                    return ((xPanelLabels)List[index]);
                }
                set
                {
                    List[index] = value;
                }
            }
            /// <summary>
            /// Lookup by name ignoring case; label names are stored upper-cased anyway. With
            /// duplicate names only the first match is used; get returns null and set does nothing
            /// when no label has that name.
            /// </summary>
            public xPanelLabels this[string name]
            {
                // Indexer declaration
                get
                {
                    name = name.ToUpper();
                    xPanelLabels rt = null;
                    foreach (xPanelLabels t in List)
                    {
                        if (String.Compare(t._Name, name, true) == 0)
                        {
                            rt = t;
                            break;
                        }
                    }
                    return rt;
                }
                set
                {
                    name = name.ToUpper();
                    for (int i = 0; i < List.Count; i++)
                    {
                        xPanelLabels t = (xPanelLabels)List[i];
                        if (String.Compare(t._Name, name, true) == 0)
                        {
                            List[i] = value;
                            break;
                        }
                    }
                }
            }
            // Method declaration
            public int Add(xPanelLabels value)
            {
                value._my_Parent = _my_TopParent;
                return (List.Add(value));
            }
            public int IndexOf(xPanelLabels value)
            {
                return (List.IndexOf(value));
            }
            /// <summary>
            /// Insert relies on OnInsert to set the parent, which CollectionBase calls after
            /// OnValidate has checked the type.
            /// </summary>
            public void Insert(int index, xPanelLabels value)
            {
                List.Insert(index, value);
            }
            public void Remove(xPanelLabels value)
            {
                List.Remove(value);
            }
            public bool Contains(xPanelLabels value)
            {
                // If value is not of type xPanelLabels, this will return false.
                return (List.Contains(value));
            }
            /// <summary>
            /// Runs before the item is stored; OnValidate has already ensured the value is exactly
            /// xPanelLabels, so this cast succeeds.
            /// </summary>
            protected override void OnInsert(int index, Object value)
            {
                ((xPanelLabels)value)._my_Parent = _my_TopParent;
            }
            /// <summary>
            /// Repaints after each change so new labels appear without an explicit Invalidate; the
            /// same pattern follows for clear, remove and set.
            /// </summary>
            protected override void OnInsertComplete(int index, Object value)
            {
                base.OnInsertComplete(index, value);
                if (_my_TopParent != null)
                {
                    _my_TopParent.Invalidate();
                }
            }
            protected override void OnClearComplete()
            {
                base.OnClearComplete();
                if (_my_TopParent != null)
                {
                    _my_TopParent.Invalidate();
                }
            }
            /// <summary>
            /// Nothing is done before removal; a removed label keeps its reference to this panel.
            /// </summary>
            protected override void OnRemove(int index, Object value)
            {
            }
            protected override void OnRemoveComplete(int index, Object value)
            {
                base.OnRemoveComplete(index, value);
                if (_my_TopParent != null)
                {
                    _my_TopParent.Invalidate();
                }
            }
            /// <summary>
            /// A replacement label is attached to this panel before it is stored.
            /// </summary>
            protected override void OnSet(int index, Object oldValue, Object newValue)
            {
                ((xPanelLabels)newValue)._my_Parent = _my_TopParent;
            }
            protected override void OnSetComplete(int index, Object oldValue, Object newValue)
            {
                base.OnSetComplete(index, oldValue, newValue);
                if (_my_TopParent != null)
                {
                    _my_TopParent.Invalidate();
                }
            }
            /// <summary>
            /// Compares the exact runtime type, so instances of classes derived from xPanelLabels
            /// are rejected with an ArgumentException as well.
            /// </summary>
            protected override void OnValidate(Object value)
            {
                if (value.GetType() != typeof(xPanelLabels))
                    throw new ArgumentException("value must be TextItem.", "value");
            }
        }
        #endregion

        #region Class xPanelLabels
        /// <summary>
        /// Settings and paint results for one text label. Appearance setters invalidate the parent
        /// when attached; _Position, _Size and _AreaPath are outputs written by Paint_Text, and
        /// _AreaIndex and _Tag are data for the caller.
        /// </summary>
        public class xPanelLabels
        {
            #region Designer
            protected xPanel _myLabel_Parent;
            /// <summary>
            /// Internal link set by the collection hooks; null while the label is not in any
            /// panel's collection, and then setters just store values.
            /// </summary>
            internal xPanel _my_Parent
            {
                get
                {
                    return _myLabel_Parent;
                }
                set
                {
                    _myLabel_Parent = value;
                }
            }

            /// <summary>
            /// Background box color. When empty, no box is drawn and no _AreaPath is produced, so
            /// _GetLabelClicked cannot find this label.
            /// </summary>
            [Category("Color"),
               DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
               Description("Backcolor used for the Text of the Shape")]
            public System.Drawing.Color _BackColor
            {
                get
                {
                    return _myLabel_TextBackColor;
                }
                set
                {
                    _myLabel_TextBackColor = value;
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            /// <summary>
            /// Priority for _GetLabelClicked: among labels whose area contains the point, the
            /// highest value wins. The field starts at -1 and changing it does not repaint because
            /// it is not drawn.
            /// </summary>
            [Category("Layout"),
                      DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
                      Description("Area index used by the label"),
                      DefaultValue(0)]
            public int _AreaIndex
            {
                get
                {
                    return _myLabel_AreaIndex;
                }
                set { _myLabel_AreaIndex = value; }
            }
            /// <summary>
            /// Set by Paint_Text to the path returned when the label background is drawn; it stays
            /// at its earlier value, or null, while no background is drawn.
            /// </summary>
            [Category("Layout"),
               Description("Area path used by the label")]
            public GraphicsPath _AreaPath
            {
                get { return _myLabel_AreaPath; }
                set { _myLabel_AreaPath = value; }
            }
            /// <summary>
            /// Outline of the background box. If empty when a background is drawn, Paint_Text
            /// copies _BackColor into it, and that copy persists.
            /// </summary>
            [Category("Color"),
               DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
               Description("Backcolor used for the Text of the Shape")]
            public System.Drawing.Color _BorderColor
            {
                get
                {
                    return _myLabel_TextBorderColor;
                }
                set
                {
                    _myLabel_TextBorderColor = value;
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            /// <summary>
            /// Radius for the background box; the field starts at 20, and Paint_Text passes a copy
            /// by ref to the drawing routine.
            /// </summary>
            [Category("Layout"),
               DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
               Description("Radius used for the corners"),
               DefaultValue(0)]
            public int _CornerRadius
            {
                get
                {
                    return _myLabel_CornerRadius;
                }
                set
                {
                    _myLabel_CornerRadius = value;
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            /// <summary>
            /// Color of the SolidBrush used for the text; the field starts as black.
            /// </summary>
            [Category("Color"),
               DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
               Description("Font color used for the Text of the Shape")]
            public System.Drawing.Color _ForeColor
            {
                get
                {
                    return _myLabel_TextForeColor;
                }
                set
                {
                    _myLabel_TextForeColor = value;
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            /// <summary>
            /// When null at paint time, Paint_Text stores the panel's Font here, so the label keeps
            /// that font afterwards even if the panel font changes.
            /// </summary>
            [Category("Appearance"),
               DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
               Description("Font used for the Text of the Shape")]
            public Font _Font
            {
                get
                {
                    return _myLabel_TextFont;
                }
                set
                {
                    _myLabel_TextFont = value;
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            /// <summary>
            /// Distance from the panel edges for edge-aligned labels; ignored along any axis that
            /// is centered.
            /// </summary>
            [Category("Layout"),
               DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
               Description("Margin used to adjust text position"),
               DefaultValue(0)]
            public int _Margin
            {
                get
                {
                    return _myLabel_TextMargin;
                }
                set
                {
                    _myLabel_TextMargin = value;
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            /// <summary>
            /// Stored and returned upper-cased, e.g. "title" becomes "TITLE", which makes the
            /// collection's string indexer case-blind.
            /// </summary>
            [Category("Control"),
              DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
              Description("Indicates the name of the control"),
              DefaultValue("")]
            public string _Name
            {
                get
                {
                    return _myLabel_Name.ToUpper();
                }
                set
                {
                    _myLabel_Name = value.ToUpper();
                }
            }
            /// <summary>
            /// Space added on every side of the measured text: padding 4 around 80x20 text gives an
            /// 88x28 box, and the wrap width shrinks by 8.
            /// </summary>
            [Category("Layout"),
               DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
               Description("Padding used to adjust text position"),
               DefaultValue(0)]
            public int _Padding
            {
                get
                {
                    return _myLabel_TextPadding;
                }
                set
                {
                    _myLabel_TextPadding = value;
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            /// <summary>
            /// Box rectangle from the last Paint_Text, in panel client coordinates; setting it by
            /// hand is overwritten at the next paint.
            /// </summary>
            [Category("Layout"),
              DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
              Description("Position of the label")]
            public Rectangle _Position
            {
                get
                {
                    return _myLabel_Position;
                }
                set
                {
                    _myLabel_Position = value;
                }
            }
            /// <summary>
            /// Box size from the last Paint_Text (measured text plus padding); overwritten on every
            /// paint.
            /// </summary>
            [Category("Layout"),
             DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
             Description("Size of the label")]
            public Size _Size
            {
                get
                {
                    return _myLabel_TextSize;
                }
                set
                {
                    _myLabel_TextSize = value;
                }
            }
            /// <summary>
            ///You can use any object for the property
            /// </summary>
            [Category("Behavior"),
              DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
              Description("Indicates wether the label is visible"),
              DefaultValue(true)]
            public object _Tag
            {
                get
                {
                    return _myLabel_Tag;
                }
                set
                {
                    _myLabel_Tag = value;
                }
            }
            /// <summary>
            /// Repaints only when the new text differs from the last repainted text ignoring case,
            /// so "ok" to "OK" stores the new value without invalidating.
            /// </summary>
            [Category("Data"),
               DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
               Description("Text of the Shape"),
               DefaultValue("")]
            public string _Text
            {
                get
                {
                    return _myLabel_Text;
                }
                set
                {
                    _myLabel_Text = value;
                    // _myLabel_Text_Old holds the last text that caused a repaint, which is what
                    // this comparison checks against.
                    if (String.Compare(_myLabel_Text_Old, _myLabel_Text, true) != 0)
                    {
                        _myLabel_Text_Old = _myLabel_Text;
                        if (_my_Parent != null)
                        {
                            _my_Parent.Invalidate();
                        }
                    }
                }
            }
            [Category("Appearance"),
              DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
              Description("Align text of the Shape"),
              DefaultValue(ContentAlignment.MiddleCenter)]
            public ContentAlignment _TextAlign
            {
                get
                {
                    return _myLabel_TextAlign;
                }
                set
                {
                    _myLabel_TextAlign = value;
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            /// <summary>
            /// Hidden labels are skipped by Paint_Text, so their _Position, _Size and _AreaPath
            /// keep the values from the last time they were drawn.
            /// </summary>
            [Category("Appearance"),
              DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
              Description("Indicates if the label is visible"),
              DefaultValue(true)]
            public bool _Visible
            {
                get { return _myLabel_Visible; }
                set
                {
                    _myLabel_Visible = value;
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            /// <summary>
            /// Negative widths become 0. With word wrap on, a positive width is the wrap width; 0
            /// means wrap at the panel width.
            /// </summary>
            [Category("Layout"),
               DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
               Description("Width of the label"),
               DefaultValue(0)]
            public int _Width
            {
                get
                {
                    return _myLabel_TextWidth;
                }
                set
                {
                    _myLabel_TextWidth = value;
                    if (_myLabel_TextWidth < 0)
                    {
                        _myLabel_TextWidth = 0;
                    }
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            /// <summary>
            /// When false, the wrap width computed in Paint_Text comes out as 2×padding −
            /// 2×padding, which is 0.
            /// </summary>
            [Category("Shape Panel"),
               Description("Word wrap"),
               DefaultValue(true)]
            public bool _WordWrap
            {
                get
                {
                    return _myLabel_WordWrap;
                }
                set
                {
                    _myLabel_WordWrap = value;
                    if (_my_Parent != null)
                    {
                        _my_Parent.Invalidate();
                    }
                }
            }
            #endregion

            #region Variables
            /// <summary>
            /// Current text; null or whitespace means the label is not drawn.
            /// </summary>
            private string _myLabel_Text;
            /// <summary>
            /// Last text that triggered a repaint; compared in the _Text setter.
            /// </summary>
            private string _myLabel_Text_Old;
            private ContentAlignment _myLabel_TextAlign = ContentAlignment.MiddleCenter;
            private System.Drawing.Color _myLabel_TextForeColor = System.Drawing.Color.Black;
            private System.Drawing.Color _myLabel_TextBackColor;
            private System.Drawing.Color _myLabel_TextBorderColor;
            /// <summary>
            /// Label corners default to a radius of 20, the same as the panel default.
            /// </summary>
            private int _myLabel_CornerRadius = 20;
            private System.Drawing.Font _myLabel_TextFont;
            private System.Drawing.Rectangle _myLabel_Position = new Rectangle();
            /// <summary>
            /// Starts at -1, so a label left at this value loses to any overlapping label with a
            /// higher index in _GetLabelClicked.
            /// </summary>
            private int _myLabel_AreaIndex = -1;
            private GraphicsPath _myLabel_AreaPath = null;
            private int _myLabel_TextPadding;
            private int _myLabel_TextMargin;
            private Size _myLabel_TextSize = new Size(0, 0);
            private int _myLabel_TextWidth;
            private bool _myLabel_Visible = true;
            /// <summary>
            /// Starts empty rather than null so the _Name getter can call ToUpper on a new label.
            /// </summary>
            private string _myLabel_Name = "";
            private object _myLabel_Tag;
            private bool _myLabel_WordWrap = true;
            #endregion
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// One delegate per image event; the first three carry image layout data, the rest carry
        /// the picture box's MouseEventArgs.
        /// </summary>
        public delegate void ImagePaintedHandler(object sender, PropertyImageEventArgs e);
        public delegate void ImageClickHandler(object sender, PropertyImageEventArgs e);
        public delegate void ImageDoubleClickHandler(object sender, PropertyImageEventArgs e);
        public delegate void ImageMouseDownHandler(object sender, MouseEventArgs e);
        public delegate void ImageMouseMoveHandler(object sender, MouseEventArgs e);
        public delegate void ImageMouseUpHandler(object sender, MouseEventArgs e);
        public delegate void ImageMouseDoubleClickHandler(object sender, MouseEventArgs e);

        /// <summary>
        /// Raised by the protected On methods below, with the panel as sender.
        /// </summary>
        public event ImagePaintedHandler _ImagePainted;
        public event ImageClickHandler _ImageClick;
        public event ImageDoubleClickHandler _ImageDoubleClick;
        public event ImageMouseDownHandler _ImageMouseDown;
        public event ImageMouseMoveHandler _ImageMouseMove;
        public event ImageMouseUpHandler _ImageMouseUp;
        public event ImageMouseDoubleClickHandler _ImageMouseDoubleClick;

        /// <summary>
        /// Virtual so a derived panel can intercept the notification; with no subscribers nothing
        /// happens. The other raisers follow the same pattern.
        /// </summary>
        protected virtual void OnImagePainted(object sender, PropertyImageEventArgs e)
        {
            if (_ImagePainted != null)
            {
                _ImagePainted(sender, e);
            }
        }
        protected virtual void OnImageClick(object sender, PropertyImageEventArgs e)
        {
            if (_ImageClick != null)
            {
                _ImageClick(sender, e);
            }
        }
        protected virtual void OnImageDoubleClick(object sender, PropertyImageEventArgs e)
        {
            if (_ImageDoubleClick != null)
            {
                _ImageDoubleClick(sender, e);
            }
        }
        protected virtual void OnImageMouseDown(object sender, MouseEventArgs e)
        {
            if (_ImageMouseDown != null)
            {
                _ImageMouseDown(sender, e);
            }
        }
        protected virtual void OnImageMouseMove(object sender, MouseEventArgs e)
        {
            if (_ImageMouseMove != null)
            {
                _ImageMouseMove(sender, e);
            }
        }
        protected virtual void OnImageMouseUp(object sender, MouseEventArgs e)
        {
            if (_ImageMouseUp != null)
            {
                _ImageMouseUp(sender, e);
            }
        }
        protected virtual void OnImageMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (_ImageMouseDoubleClick != null)
            {
                _ImageMouseDoubleClick(sender, e);
            }
        }
        #endregion

        #region Events Paint
        /// <summary>
        /// Paint order is shape, then picture box layout, then labels, so label text lands over the
        /// fill; the picture box is a child control and paints over all of it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Reapplied on every paint, so values set through the inherited BorderStyle or
            // BackColor do not stay in effect.
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BackColor = System.Drawing.Color.Transparent;
            base.OnPaint(e);

            // ClientRectangle starts at (0,0), which Paint_Text relies on when it adds r.Y to
            // margins.
            Rectangle r = this.ClientRectangle;
            if (_my_ShapeType != ENUM_TypeShape.None)
            {
                // Shrinks the shape rectangle by one pixel so its right and bottom edges fall on
                // the last pixel inside the client area, e.g. 100x50 is drawn from 0 to 99 and 0
                // to 49.
                r.Width = r.Width - 1;
                r.Height = r.Height - 1;
                // The pen is disposed inside Paint_ShapeLine; the brush is disposed here once the
                // shape is drawn.
                System.Drawing.Pen p = Paint_Border(e);
                Brush br = Paint_Gradient_Backcolor(e, r);
                // Recomputed before drawing so corner flag changes made since the last paint are
                // used, and Paint_Text reuses the result.
                _my_Corners = Get_Corners();
                Paint_ShapeLine(e, p, br, r);
                br.Dispose();
            }

            // Image and labels use the full, unshrunk client rectangle.
            Paint_Image(e, this.ClientRectangle);
            Paint_Text(e, this.ClientRectangle);
        }

        /// <summary>
        /// Disposes the assigned image together with the panel, so the caller must not use that
        /// Image object after the panel is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_my_Image != null)
            {
                _my_Image.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the outline pen from _BorderWidth and _BorderColor; the caller hands it to
        /// Paint_ShapeLine, which disposes it.
        /// </summary>
        private System.Drawing.Pen Paint_Border(PaintEventArgs e)
        {
            Pen p;

            int h = _my_BorderWidth;
            if (_my_BorderWidth == 0)
            {
                // With width 0 the pen color is the default Color (alpha 0), so line shapes and
                // outlines draw nothing visible.
                p = new Pen(new System.Drawing.Color(), h);
            }
            else
            {
                if (_my_BorderColor.IsEmpty)
                {
                    p = new Pen(System.Drawing.Color.Black, h);
                }
                else
                {
                    p = new Pen(_my_BorderColor, h);
                }
            }
            return p;
        }
        /// <summary>
        /// Returns a new brush the caller must dispose. Auto mode derives both stops from
        /// _BackColor: lightened by the light index, and darkened by the dark index, or lightened
        /// when that index is negative. Otherwise it runs from _BackColor to _BackColorGradient.
        /// </summary>
        private Brush Paint_Gradient_Backcolor(PaintEventArgs e, Rectangle r)
        {
            Brush br;
            if (_my_BackColorUseGradient == false)
            {
                br = new SolidBrush(_my_BackColor);
            }
            else
            {
                System.Drawing.Color c1;
                System.Drawing.Color c2;
                // An empty gradient color forces auto mode even when _GradientUseAutoColor is
                // false, so there is always a usable second stop.
                if ((_my_BackColorGradient.IsEmpty) || (_my_GradientUseAutoColor == true))
                {
                    c1 = ControlPaint.Light(_my_BackColor, _my_GradientAdjustIndexLight);
                    if (_my_GradientAdjustIndexDark < 0)
                    {
                        c2 = ControlPaint.Light(_my_BackColor, _my_GradientAdjustIndexDark);
                    }
                    else
                    {
                        c2 = ControlPaint.Dark(_my_BackColor, _my_GradientAdjustIndexDark);
                    }
                }
                else
                {
                    c1 = _my_BackColor;
                    c2 = _my_BackColorGradient;
                }

                // The brush spans the shrunk shape rectangle, so the gradient covers exactly the
                // drawn area.
                br = (Brush)new LinearGradientBrush(r, c1, c2, _my_GradientMode);
            }

            return br;
        }
        /// <summary>
        /// Combines the four corner flags with bitwise OR; all false gives None, and all true gives
        /// the same mask as All.
        /// </summary>
        private RectangleCorners Get_Corners()
        {
            RectangleCorners rc = RectangleCorners.None;

            if (_my_CornerIsTopLeft)
            {
                rc |= RectangleCorners.TopLeft;
            }
            if (_my_CornerIsTopRight)
            {
                rc |= RectangleCorners.TopRight;
            }
            if (_my_CornerIsBottomRight)
            {
                rc |= RectangleCorners.BottomRight;
            }
            if (_my_CornerIsBottomLeft)
            {
                rc |= RectangleCorners.BottomLeft;
            }
            return rc;
        }
        /// <summary>
        /// Draws the chosen shape. FullShape fills and outlines through the rounded-rectangle
        /// routine; the line cases stroke one edge of r with the pen and ignore the brush. The pen
        /// is disposed here in every case, so the caller must not reuse it.
        /// </summary>
        private void Paint_ShapeLine(PaintEventArgs e, System.Drawing.Pen p, Brush br, Rectangle r)
        {
            int xe;
            switch (_my_ShapeType)
            {
                case ENUM_TypeShape.FullShape:
                    // The radius is copied into a local because the routine takes it by ref; the
                    // _CornerRadius field stays unchanged whatever the routine writes.
                    xe = _my_CornerRadius;
                    RoundedRectangles.cls_RoundedRectangle.DrawRoundedRectangle(e.Graphics, r, ref xe, p, br, _my_Corners);
                    break;
                case ENUM_TypeShape.LineLeft:
                    // Because r was shrunk by one, r.Right and r.Bottom are the last pixel column
                    // and row inside the client area.
                    e.Graphics.DrawLine(p, r.X, r.Y, r.X, r.Bottom);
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
        /// Sizes and positions the picture box from the size mode, then from the alignment, and
        /// records the result in _my_ImageRectangle. With no image it does nothing and the hidden
        /// box keeps its old bounds.
        /// </summary>
        private void Paint_Image(PaintEventArgs e, Rectangle r)
        {
            if (_my_Image != null)
            {
                int ImageTop = _my_ImagePadding;
                int ImageLeft = _my_ImagePadding;
                int ImageWidth = r.Width - 2 * _my_ImagePadding;
                int ImageHeight = r.Height - 2 * _my_ImagePadding;
                // The padded area: e.g. panel 300x300 with padding 10 gives (10,10,280,280). Fit
                // mode measures against it and Ratio mode fills it.
                Rectangle _IR = new Rectangle(ImageLeft, ImageTop, ImageWidth, ImageHeight);

                ImageTop = 0;
                ImageLeft = 0;
                ImageWidth = _my_Image.Width;
                ImageHeight = _my_Image.Height;

                switch (_my_ImageSizeMode)
                {
                    // Starts at _ImageSizeZoom percent and lowers it one step at a time until the
                    // image fits the whole client rectangle. E.g. a 400x200 image at zoom 100 in a
                    // 300x300 panel steps down to 75 and becomes 300x150.
                    case ENUM_SizeMode.Zoom:

                        int ImageZoom = _my_ImageZoom;
                        try
                        {
                            // Integer arithmetic truncates, e.g. 333×50/100 = 166.
                            ImageWidth = _my_Image.Width * ImageZoom / 100;
                            ImageHeight = _my_Image.Height * ImageZoom / 100;
                        }
                        catch (Exception)
                        {
                            ImageWidth = _my_Image.Width;
                            ImageHeight = _my_Image.Height;
                        }
                        // The fit test uses the full client rectangle r, not the padded area, so
                        // padding does not shrink a zoomed image.
                        while (ImageWidth > r.Width || ImageHeight > r.Height)
                        {
                            ImageZoom = ImageZoom - 1;

                            try
                            {
                                ImageWidth = _my_Image.Width * ImageZoom / 100;
                                ImageHeight = _my_Image.Height * ImageZoom / 100;
                            }
                            catch (Exception)
                            {
                                ImageWidth = _my_Image.Width - _my_ImagePadding;
                                ImageHeight = _my_Image.Height - _my_ImagePadding;
                                break;
                            }
                        }
                        break;
                    // Grows the percentage from 1 until the image reaches the target width or
                    // height (_ImageSizeFit percent of the padded area), then steps back one. E.g.
                    // target 200x100 with a 400x100 image stops at 50 (200x50) and settles on 49,
                    // giving 196x49.
                    case ENUM_SizeMode.Fit:
                        int ImageFitW = _my_ImageSizeFit;
                        int FitWidth = _IR.Width * ImageFitW / 100;
                        int FitHeight = _IR.Height * ImageFitW / 100;
                        ImageWidth = 0;
                        ImageHeight = 0;
                        ImageFitW = 0;

                        // The loop ends as soon as either dimension reaches its target; a target
                        // of 0 means it never runs and the box becomes 0x0.
                        while (ImageWidth < FitWidth && ImageHeight < FitHeight)
                        {
                            ImageFitW = ImageFitW + 1;
                            try
                            {
                                ImageWidth = _my_Image.Width * ImageFitW / 100;
                                ImageHeight = _my_Image.Height * ImageFitW / 100;
                            }
                            catch (Exception)
                            {
                                ImageWidth = _my_Image.Width - _my_ImagePadding;
                                ImageHeight = _my_Image.Height - _my_ImagePadding;
                                break;
                            }
                        }
                        // Backing off one step keeps the result strictly under the target in both
                        // dimensions.
                        if (ImageFitW > 0)
                        {
                            ImageFitW = ImageFitW - 1;
                            try
                            {
                                ImageWidth = _my_Image.Width * ImageFitW / 100;
                                ImageHeight = _my_Image.Height * ImageFitW / 100;
                            }
                            catch (Exception)
                            {
                                ImageWidth = _my_Image.Width - _my_ImagePadding;
                                ImageHeight = _my_Image.Height - _my_ImagePadding;
                            }
                        }
                        break;
                    // The box takes the whole padded area; the picture box's own Zoom mode then
                    // keeps the image's aspect ratio inside it.
                    case ENUM_SizeMode.Ratio:
                        ImageWidth = _IR.Width;
                        ImageHeight = _IR.Height;
                        break;
                }

                // Edge alignments subtract or add _my_ImagePadding; centered axes ignore it. E.g.
                // MiddleCenter with a 300x150 box in a 300x300 panel gives top 75 and left 0.
                switch (_my_ImageAlign)
                {
                    case ContentAlignment.BottomCenter:
                        ImageTop = r.Height - ImageHeight - _my_ImagePadding;
                        ImageLeft = (r.Width - ImageWidth) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                        ImageTop = r.Height - ImageHeight - _my_ImagePadding;
                        ImageLeft = _my_ImagePadding;
                        break;
                    case ContentAlignment.BottomRight:
                        ImageTop = r.Height - ImageHeight - _my_ImagePadding;
                        ImageLeft = r.Width - ImageWidth - _my_ImagePadding;
                        break;
                    case ContentAlignment.MiddleCenter:
                        ImageTop = (r.Height - ImageHeight) / 2;
                        ImageLeft = (r.Width - ImageWidth) / 2;
                        break;
                    case ContentAlignment.MiddleLeft:
                        ImageTop = (r.Height - ImageHeight) / 2;
                        ImageLeft = _my_ImagePadding;
                        break;
                    case ContentAlignment.MiddleRight:
                        ImageTop = (r.Height - ImageHeight) / 2;
                        ImageLeft = r.Width - ImageWidth - _my_ImagePadding;
                        break;
                    case ContentAlignment.TopCenter:
                        ImageTop = _my_ImagePadding;
                        ImageLeft = (r.Width - ImageWidth) / 2;
                        break;
                    case ContentAlignment.TopLeft:
                        ImageTop = _my_ImagePadding;
                        ImageLeft = _my_ImagePadding;
                        break;
                    case ContentAlignment.TopRight:
                        ImageTop = _my_ImagePadding;
                        ImageLeft = r.Width - ImageWidth - _my_ImagePadding;
                        break;
                }

                // The picture box is moved during the panel's paint, so its bounds always follow
                // the latest layout.
                _pictureBox.Top = ImageTop;
                _pictureBox.Left = ImageLeft;
                _pictureBox.Width = ImageWidth;
                _pictureBox.Height = ImageHeight;
                // Saved so the image event arguments and _ImageRectangle report where the box was
                // placed.
                _my_ImageRectangle = new Rectangle(ImageLeft, ImageTop, ImageWidth, ImageHeight);
            }
        }
        /// <summary>
        /// For each visible label with text: computes the wrap width, measures the text, adds
        /// padding, places the box by _TextAlign and _Margin, draws an optional rounded background,
        /// draws the text, and writes _Size, _AreaPath and _Position back into the label.
        /// </summary>
        private void Paint_Text(PaintEventArgs e, Rectangle r)
        {
            for (int i = 0; i < _Labels.Count; i++)
            {
                xPanelLabels l = _Labels[i];

                // Labels with null, empty or whitespace text, or with _Visible false, are skipped
                // and keep their earlier output values.
                if (!string.IsNullOrWhiteSpace(l._Text) & l._Visible)
                {
                    int x = 0;
                    int y = 0;
                    int t = 0;
                    int q = 0;

                    // A missing font is replaced by the panel's font and stored in the label.
                    if (l._Font == null)
                    {
                        l._Font = this.Font;
                    }
                    StringFormat f = new StringFormat();
                    // Wrap width: _Width if positive, else the panel width, in both cases less
                    // 2×padding; e.g. padding 4 in a 200-wide panel gives 192.
                    int wText = 2 * l._Padding;
                    if (l._WordWrap)
                    {
                        if (l._Width > 0)
                        {
                            wText = l._Width;
                        }
                        else
                        {
                            wText = r.Width;
                        }
                    }
                    wText = wText - 2 * l._Padding;
                    SizeF zwt = new SizeF(0, l._Width - 2 * l._Padding);
                    try
                    {
                        // MeasureString with a width wraps the text at that width and returns the
                        // wrapped height.
                        zwt = e.Graphics.MeasureString(l._Text, l._Font, wText);
                    }
                    catch (Exception)
                    {
                        // If measuring throws, the size comes from _GetTextSize, which uses
                        // TextRenderer and does not wrap.
                        zwt = (SizeF)_GetTextSize(l._Text, l._Font);
                    }

                    Size sz = new Size();
                    // The box is the measured text plus padding on each side; fractions are
                    // truncated by the int cast.
                    sz.Width = (int)(zwt.Width + 2 * l._Padding);
                    sz.Height = (int)(zwt.Height + 2 * l._Padding);
                    l._Size = sz;
                    // t becomes the box's top and q its left edge; x and y get the same values
                    // plus padding, with x carrying the vertical offset and y the horizontal one,
                    // which is the order used in the RectangleF passed to DrawString. E.g.
                    // MiddleCenter, panel 200x100, box 88x28, padding 4: t=36, q=56, text at
                    // (60,40).
                    switch (l._TextAlign)
                    {
                        case ContentAlignment.BottomLeft:
                            t = r.Height - sz.Height - l._Margin;
                            q = r.Y + l._Margin;
                            x = t;
                            y = q;
                            f.LineAlignment = StringAlignment.Far;
                            f.Alignment = StringAlignment.Near;
                            x = x + l._Padding;
                            y = y + l._Padding;
                            break;
                        case ContentAlignment.BottomCenter:
                            t = r.Height - sz.Height - l._Margin;
                            q = (r.Width - sz.Width) / 2;
                            x = t;
                            y = q;
                            f.LineAlignment = StringAlignment.Far;
                            f.Alignment = StringAlignment.Center;
                            x = x + l._Padding;
                            y = y + l._Padding;
                            break;
                        case ContentAlignment.BottomRight:
                            t = r.Height - sz.Height - l._Margin;
                            q = r.Width - sz.Width - l._Margin;
                            x = t;
                            y = q;
                            f.LineAlignment = StringAlignment.Far;
                            f.Alignment = StringAlignment.Far;
                            x = x + l._Padding;
                            y = y + l._Padding;
                            break;
                        case ContentAlignment.MiddleLeft:
                            t = (r.Height - sz.Height) / 2;
                            q = r.Y + l._Margin;
                            x = t;
                            y = q;
                            f.LineAlignment = StringAlignment.Center;
                            f.Alignment = StringAlignment.Near;
                            x = x + l._Padding;
                            y = y + l._Padding;
                            break;
                        case ContentAlignment.MiddleCenter:
                            t = (r.Height - sz.Height) / 2;
                            q = (r.Width - sz.Width) / 2;
                            x = t;
                            y = q;
                            f.LineAlignment = StringAlignment.Center;
                            f.Alignment = StringAlignment.Center;
                            x = x + l._Padding;
                            y = y + l._Padding;
                            break;
                        case ContentAlignment.MiddleRight:
                            t = (r.Height - sz.Height) / 2;
                            q = r.Width - sz.Width - l._Margin;
                            x = t;
                            y = q;
                            f.LineAlignment = StringAlignment.Center;
                            f.Alignment = StringAlignment.Far;
                            x = x + l._Padding;
                            y = y + l._Padding;
                            break;
                        case ContentAlignment.TopLeft:
                            t = l._Margin;
                            q = r.Y + l._Margin;
                            x = t;
                            y = q;
                            f.LineAlignment = StringAlignment.Near;
                            f.Alignment = StringAlignment.Near;
                            x = x + l._Padding;
                            y = y + l._Padding;
                            break;
                        case ContentAlignment.TopCenter:
                            t = l._Margin;
                            q = (r.Width - sz.Width) / 2;
                            x = t;
                            y = q;
                            f.LineAlignment = StringAlignment.Near;
                            f.Alignment = StringAlignment.Center;
                            x = x + l._Padding;
                            y = y + l._Padding;
                            break;
                        case ContentAlignment.TopRight:
                            t = l._Margin;
                            q = r.Width - sz.Width - l._Margin;
                            x = t;
                            y = q;
                            f.LineAlignment = StringAlignment.Near;
                            f.Alignment = StringAlignment.Far;
                            x = x + l._Padding;
                            y = y + l._Padding;
                            break;
                    }

                    // Box rectangle with q as left and t as top; it is used for the background
                    // path and stored as _Position.
                    Rectangle rl = new Rectangle(q, t, sz.Width, sz.Height);
                    Brush xd = new SolidBrush(l._ForeColor);
                    try
                    {
                        int th;
                        System.Drawing.Color c = l._BackColor;
                        // A background is drawn only when the label has a back color; that drawing
                        // is the one place _AreaPath gets set, so labels without a back color
                        // cannot be hit-tested.
                        if (!c.IsEmpty)
                        {
                            if (l._BorderColor.IsEmpty)
                            {
                                l._BorderColor = l._BackColor;
                            }
                            // Label corners use the label's radius but the panel's current corner
                            // mask.
                            th = l._CornerRadius;
                            // _Labels[i] is the same object as l; the returned path is what
                            // _GetLabelClicked tests points against.
                            _Labels[i]._AreaPath = RoundedRectangles.cls_RoundedRectangle.DrawRoundedRectangle(e.Graphics, rl, ref th, new Pen(l._BorderColor), new SolidBrush(l._BackColor), _my_Corners);
                        }

                        if (l._Font == null)
                        {
                            l._Font = this.Font;
                        }
                        // The layout rectangle matches the measured text size, and the
                        // StringFormat alignment places the lines within it following _TextAlign.
                        e.Graphics.DrawString(l._Text, l._Font, xd, new RectangleF(y, x, zwt.Width, zwt.Height), f);                        
                    }
                    finally
                    {
                        // The text brush is disposed even if drawing throws.
                        if (xd != null)
                            ((IDisposable)xd).Dispose();
                    }
                    // Position is recorded after drawing, so it reflects this paint's layout.
                    l._Position = rl;
                }
            }
        }
        #endregion

        #region Custom Methods
        /// <summary>
        /// Image sizing modes used by Paint_Image, _SizeWidth and _SizeHeight.
        /// </summary>
        public enum ENUM_SizeMode
        {
            Zoom,
            Fit,
            Ratio
        }
        /// <summary>
        /// None skips the shape; FullShape draws the filled rounded rectangle; the Line values
        /// stroke a single edge.
        /// </summary>
        public enum ENUM_TypeShape
        {
            None,
            FullShape,
            LineTop,
            LineLeft,
            LineRight,
            LineBottom
        };

        /// <summary>
        /// Paramers:
        /// bClearAll: delete all previus items
        /// Return : Index of the added item
        /// </summary>
        /// <param name="bClearAll"></param>
        /// <returns></returns>
        public int NewLabel(bool bClearAll = false)
        {
            // Returns the new label's index, or -1 if anything in the clear or add throws.
            int xi;
            try
            {
                // Clear ends in OnClearComplete, which repaints; adding the new label repaints
                // again.
                if (bClearAll)
                {
                    _my_LabelsCollection.Clear();
                }
                xPanelLabels _p = new xPanelLabels();
                this._my_LabelsCollection.Add(_p);
                // IndexOf finds the label just added, which is the same value Add returned.
                xi = this._my_LabelsCollection.IndexOf(_p);
            }
            catch (Exception)
            {
                xi = -1;
            }


            return xi;
        }
        /// <summary>
        /// Return : item of the clicked item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public xPanelLabels _GetLabelClicked(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Expects sender to be an xPanel and e to be in that panel's client coordinates, as
            // from the panel's own mouse events; the picture box's forwarded events are in picture
            // box coordinates instead. Returns null when sender is not an xPanel or no area
            // contains the point.
            xPanelLabels _y = null;
            System.Drawing.Point _xp;
            // Starting at int.MinValue lets a label with any _AreaIndex, including -1, win when it
            // is the only hit.
            int _Indexnum = int.MinValue;
            xPanel _xq = (sender as xPanel);
            if (_xq != null)
            {
                try
                {
                    _xp = new Point(e.X, e.Y);
                    // -- Find maximum Index. Arr not organized ascending
                    for (int i = 0; i < _xq._Labels.Count; i++)
                    {
                        // The strict comparison means that on equal indexes the earlier label in
                        // the collection is kept. E.g. overlapping hits with indexes 0 and 2
                        // return the label with 2.
                        if (_xq._Labels[i]._AreaIndex > _Indexnum)
                        {
                            // Only labels whose background was drawn have a path;
                            // GraphicsPath.IsVisible tests whether the point is inside the filled
                            // area.
                            if (_xq._Labels[i]._AreaPath != null && _xq._Labels[i]._AreaPath.IsVisible(_xp))
                            {
                                _Indexnum = _xq._Labels[i]._AreaIndex;
                                _y = _xq._Labels[i];
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception during the scan yields null instead of a partial result.
                    _y = null;
                }
            }

            return _y;
        }
        /// <summary>
        /// Measures single-line text with TextRenderer and rounds both dimensions up; null, empty
        /// or whitespace text gives 0x0. Paint_Text uses it when Graphics.MeasureString throws.
        /// </summary>
        public Size _GetTextSize(string s, Font f)
        {
            Size z = new System.Drawing.Size(0, 0);

            if (!string.IsNullOrWhiteSpace(s))
            {
                SizeF zz = TextRenderer.MeasureText(s, f);
                z.Width = (int)Math.Ceiling(zz.Width);
                z.Height = (int)Math.Ceiling(zz.Height);
            }

            return z;
        }
        /// <summary>
        /// Sets the width and, in Ratio mode, makes the height follow the image ratio, rounded up:
        /// ratio 2.0 and width 301 give 150.5, so height 151.
        /// </summary>
        public void _SizeWidth(int w)
        {
            this.Width = w;
            if (_my_ImageSizeMode == ENUM_SizeMode.Ratio)
            {
                double hh = this.Width / _ImageRatio;
                this.Height = (int)Math.Ceiling(hh);
            }
            this.Invalidate();
        }
        /// <summary>
        /// Sets the height and, in Ratio mode, makes the width follow the image ratio, rounded up:
        /// ratio 2.0 and height 75 give width 150. The _ImageSizeMode setter calls this when Ratio
        /// is chosen.
        /// </summary>
        public void _SizeHeight(int h)
        {
            this.Height = h;
            if (_my_ImageSizeMode == ENUM_SizeMode.Ratio)
            {
                double ww = _ImageRatio * this.Height;
                this.Width = (int)Math.Ceiling(ww);
            }
            this.Invalidate();
        }
        #endregion
    }
    #endregion
}
