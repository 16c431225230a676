/*
 * Implements a split button that shows the chosen color as a bitmap swatch on its face and offers
 * colors in a drop-down menu. Property setters store a value and invalidate, and each paint
 * rebuilds the swatch from the current size settings and places it by the chosen alignment.
 * Preloading a palette or calling AddMenuColors fills _lstMenuColors, and BuildMenuColors turns
 * that list into a new ContextMenuStrip handed to the base class. A click on a menu entry updates
 * _SelectedColor, repaints and raises _cpColorSelected with a copy of the clicked entry. The
 * custom item and renderer classes paint each entry from the STRUCT_ColorPicker stored in its Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Telmetec.Colors;
using Telmetec.SplitButton;
using Telmetec.Flags;
using Telmetec.RoundedRectangles;

namespace Telmetec.SplitButtonColorPicker
{
    /// <summary>
    /// Visual Control based on ToolStripSplitButton which allows defining colors structures then displaying them in an ContextMenuStrip
    /// </summary>
    public class ctl_SplitButtonColorPicker : ctl_SplitButton
    {
        #region "Enumeration"
        /// <summary>
        /// Chooses how the swatch size is computed: Custom keeps _ImageWidth or _ImageHeight,
        /// FullSize takes the control dimension minus the draw margin, and Size_2, Size_3 and
        /// Size_4 divide the control dimension by 2, 3 or 4.
        /// </summary>
        public enum ENUM_AutoSize
        {
            Custom = 0,
            FullSize = 1,
            Size_2 = 2,
            Size_3 = 3,
            Size_4 = 4
        }
        /// <summary>
        /// Bit flags; All equals 3, so it matches both the Top and the Bottom test in MyRenderer,
        /// and each set bit draws one gray line on that edge of the menu entry.
        /// </summary>
        public enum ENUM_Border
        {
            None = 0,
            Top = 1,
            Bottom = 2,
            All = Top | Bottom
        }
        /// <summary>
        /// Selects a built-in palette through _cpPreloadMenu; None triggers no preload and leaves
        /// the current list as it is.
        /// </summary>
        public enum ENUM_ColorList
        {
            None,
            Background,
            Forecolor
        }
        /// <summary>
        /// Decides what a click does: color and label take the entry as is, none clears the color
        /// to Color.Empty, and browse opens a color dialog.
        /// </summary>
        public enum ENUM_ColorPicker
        {
            color,
            label,
            none,
            browse
        }
        #endregion

        #region "Structure"
        /// <summary>
        /// One menu entry; as a value type it is copied into the list, into each item's Tag and
        /// into the event args, so changing one copy never changes another. Index is filled by
        /// BuildMenuColors from the entry's position.
        /// </summary>
        public struct STRUCT_ColorPicker
        {
            public Color  Color;
            public string Label;
            public ENUM_ColorPicker Type;
            public int Index;
            public ENUM_Border Borders;
        }
        #endregion

        #region "Class & Handler"
        /// <summary>
        /// Carries a copy of the clicked entry to _cpColorSelected handlers, with shortcuts to its
        /// color, label and type.
        /// </summary>
        public class ColorPickerEventArgs : EventArgs
        {
            STRUCT_ColorPicker _eventColorPicker;

            public ColorPickerEventArgs(STRUCT_ColorPicker eventColorPicker)
            {
                _eventColorPicker = eventColorPicker;
            }
            public STRUCT_ColorPicker _Value
            {
                get { return _eventColorPicker; }
            }
            public Color _Color
            {
                get { return _eventColorPicker.Color; }
            }
            public string _Label
            {
                get { return _eventColorPicker.Label; }
            }
            public ENUM_ColorPicker _Type
            {
                get { return _eventColorPicker.Type; }
            }
        }
        public delegate void ColorSelectedHandler(object sender, ColorPickerEventArgs e);
        #endregion

        #region "Private Variables"
        /// <summary>
        /// Gap in pixels between the swatch and the control edges, used both for positioning and
        /// for the FullSize size rules.
        /// </summary>
        private const int cDrawMargin = 7;
        /// <summary>
        /// Lower bound applied by the custom width and height setters.
        /// </summary>
        private const int cMinSize = 10;
        /// <summary>
        /// Starts as Color.Empty, which the swatch paints as white and the color-name text shows as
        /// #000000.
        /// </summary>
        private Color _SelectedColor = new Color();
        private ENUM_ColorList _PreloadMenu = ENUM_ColorList.None;
        /// <summary>
        /// Replaced by a new strip on every BuildMenuColors call.
        /// </summary>
        private ContextMenuStrip _cmnu_Color = null;
        /// <summary>
        /// Source entries for the menu; edits take effect only when BuildMenuColors runs again.
        /// </summary>
        private List<STRUCT_ColorPicker> _lstMenuColors = new List<STRUCT_ColorPicker>();
        /// <summary>
        /// Last clicked entry, with its Color already replaced for none and browse entries.
        /// </summary>
        private STRUCT_ColorPicker _CurrentSelectedItem;
        /// <summary>
        /// Rebuilt on every paint; stays null when the bitmap could not be created, which skips
        /// drawing.
        /// </summary>
        private Image _ImageColor = null;
        private int _ImageWidth = 0;
        private int _ImageHeight = 0;
        /// <summary>
        /// Corner radius handed to the rounded-rectangle drawing; zero is its default.
        /// </summary>
        public int _iRoundedCorner = 0;
        private bool _bShowColorName = false;
        /// <summary>
        /// Recomputed on each paint while the color name is shown.
        /// </summary>
        private string _sColorName = "";
        private bool _bBrowseFullOpen = false;
        ENUM_AutoSize _AutoSizeH = ENUM_AutoSize.FullSize;
        ENUM_AutoSize _AutoSizeW = ENUM_AutoSize.Size_4;
        ContentAlignment _ColorPicker_ImageAlign = ContentAlignment.MiddleLeft;
        #endregion

        #region "Private Events"
        private ColorSelectedHandler _ColorSelected;
        #endregion

        #region "Public Events"
        /// <summary>
        /// Adds and removes handlers without a lock: CompareExchange only stores the combined
        /// delegate if _ColorSelected still equals the value read, otherwise the loop retries with
        /// the newer value, so concurrent subscriptions are not lost.
        /// </summary>
        public event ColorSelectedHandler _cpColorSelected
        {
            add
            {
                ColorSelectedHandler bufHandler = _ColorSelected;
                ColorSelectedHandler seenHandler;

                do
                {
                    seenHandler = bufHandler;
                    bufHandler = System.Threading.Interlocked.CompareExchange(ref _ColorSelected,
                                                                              (ColorSelectedHandler)Delegate.Combine(seenHandler, value),
                                                                              seenHandler);
                } while (bufHandler != seenHandler);
            }
            remove
            {
                ColorSelectedHandler bufHandler = _ColorSelected;
                ColorSelectedHandler seenHandler;

                do
                {
                    seenHandler = bufHandler;
                    bufHandler  = System.Threading.Interlocked.CompareExchange(ref _ColorSelected,
                                                                               (ColorSelectedHandler)Delegate.Remove(seenHandler, value),
                                                                               seenHandler);
                } while (bufHandler != seenHandler);
            }
        }
        /// <summary>
        /// Invokes the handlers that are subscribed; with none, the click updates the color
        /// silently.
        /// </summary>
        protected virtual void OnColorSelected(object sender, ColorPickerEventArgs e)
        {
            if (_ColorSelected != null)
                _ColorSelected(sender, e);
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Indicates whether the browse color dialog should be opened with custom colors.
        /// </summary>
        [DefaultValue(false)]
        [Category("DropDown ColorPicker"), Description("Indicates whether the browse color dialog should be opened with custom colors.")]
        public bool _cpBrowseFullOpen
        {
            get { return _bBrowseFullOpen; }
            set
            {
                _bBrowseFullOpen = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Contains the current active color
        /// </summary>
        [Category("DropDown ColorPicker"), Description("Contains the current active color")]
        public Color _cpSelectedColor 
        {
            get { return _SelectedColor; }
            set 
            {
                _SelectedColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Position of the colored image
        /// </summary>
        [Category("DropDown ColorPicker"), Description("Position of the colored image")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment _cpImageColorAlign
        {
            get { return _ColorPicker_ImageAlign; }
            set
            {
                _ColorPicker_ImageAlign = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Indicates whether the width of the button is defined by user.
        /// </summary>
        [DefaultValue(ENUM_AutoSize.Size_4)]
        [Category("DropDown ColorPicker"), Description("Indicates whether the width of the button is defined by user.")]
        public ENUM_AutoSize _cpImageColorAutoSizeW
        {
            get { return _AutoSizeW; }
            set 
            {
                _AutoSizeW = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Indicates whether the height of the button is defined by user.
        /// </summary>
        [DefaultValue(ENUM_AutoSize.FullSize)]
        [Category("DropDown ColorPicker"), Description("Indicates whether the height of the button is defined by user.")]
        public ENUM_AutoSize _cpImageColorAutoSizeH
        {
            get { return _AutoSizeH; }
            set 
            {
                _AutoSizeH = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Indicates the height of the colored image (0 = full height)
        /// </summary>
        [DefaultValue(0)]
        [Category("DropDown ColorPicker"), Description("Indicates the height of the colored image (0 = full height)")]
        public int _cpImageColorHeight
        {
            get { return _ImageHeight; }
            set
            {
                _ImageHeight = value;
                // Any value below 10 is raised to 10, so setting 4 stores 10.
                if (_ImageHeight < cMinSize) _ImageHeight = cMinSize;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Indicates whether the color of the button should be displayed.
        /// </summary>
        [DefaultValue(true)]
        [Category("DropDown ColorPicker"), Description("Indicates whether the image color should be displayed.")]
        public bool _cpShowImageColor
        {
            get { return _bShowImageColor; }
            set
            {
                _bShowImageColor = value;
                this.Invalidate();
            }
        }
        private bool _bShowImageColor = true;
        /// <summary>
        /// Indicates the width of the colored image (0 = full width)
        /// </summary>
        [DefaultValue(0)]
        [Category("DropDown ColorPicker"), Description("Indicates the width of the colored image (0 = full width)")]
        public int _cpImageColorWidth
        {
            get { return _ImageWidth; }
            set
            {
                _ImageWidth = value;
                // Same clamp as the height: values under 10 become 10.
                if (_ImageWidth < cMinSize) _ImageWidth = cMinSize;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Contains the current active color
        /// </summary>
        [DefaultValue(ENUM_ColorList.None)]
        [Category("DropDown ColorPicker"), Description("Contains the current active color")]
        public ENUM_ColorList _cpPreloadMenu
        {
            get { return _PreloadMenu; }
            set
            {
                // Background and Forecolor replace the list with their palette; None keeps
                // whatever list is present, and the menu is rebuilt in every case.
                _PreloadMenu = value;
                switch (_PreloadMenu)
                {
                    case ENUM_ColorList.Background:
                        Preload_Background();
                        break;
                    case ENUM_ColorList.Forecolor:
                        Preload_Forecolor();
                        break;
                    case ENUM_ColorList.None:
                        break;
                }
                BuildMenuColors();
            }
        }
        /// <summary>
        /// Indicates whether the image color should have rounded corner.
        /// </summary>
        [Category("DropDown ColorPicker"), Description("Indicates whether the image color should have rounded corner.")]
        [DefaultValue(0)]
        public int _cpRoundedCorner
        {
            get { return _iRoundedCorner; }
            set
            {
                _iRoundedCorner = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Indicates whether the name of the color sould be displayed
        /// </summary>
        [Category("DropDown ColorPicker"), Description("Indicates whether the name of the color sould be displayed")]
        [DefaultValue(false)]
        public bool _cpShowColorName
        {
            get { return _bShowColorName; }
            set
            {
                _bShowColorName = value;
                this.Invalidate();
            }
        }
        private bool _bImageColorDrawBorder = true;
        /// <summary>
        /// Indicates whether the border of the colored image should be drawn
        /// </summary>
        [Category("DropDown ColorPicker"), Description("Indicates whether the border of the colored image should be drawn")]
        [DefaultValue(true)]
        public bool _cpShowImageBorder
        {
            get { return _bImageColorDrawBorder; }
            set
            {
                _bImageColorDrawBorder = value;
                this.Invalidate();
            }
        }
        #endregion

        #region "Form & Painting Events"
        /// <summary>
        /// Initializes a new instance of the ctl_SplitButtonColorPicker
        /// </summary>
        public ctl_SplitButtonColorPicker() : base() { }

        /// <summary>
        /// Paint the visual interface of the control
        /// Paint the colored image (if enabled)
        /// </summary>
        /// <param name="paintEvent"></param>
        protected override void OnPaint(PaintEventArgs paintEvent)
        {
            base.OnPaint(paintEvent);
            // The swatch is drawn after the base button so it sits on top of it.
            if (_bShowImageColor)
                PaintImageColor(paintEvent);
        }
        /// <summary>
        /// Resize the elements of the control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Repainting is needed because the swatch size and position depend on the control
            // size.
            this.Invalidate();
        }
        #endregion

        #region "Draw menu & color picker"
        private void PaintImageColor(PaintEventArgs e)
        {
            // The swatch bitmap is regenerated before every draw so size, color, border and
            // rounding settings always match the current state.
            _SetImageColor();

            int  iLeft = 0;
            int iTop = 0;

            if(_ImageColor != null)
            {
                ContentAlignment iColorPosition = _ColorPicker_ImageAlign;

                // When both dimensions fill the control, the alignment setting is ignored and the
                // swatch is centered.
                if (this._AutoSizeW == ENUM_AutoSize.FullSize && this._AutoSizeH == ENUM_AutoSize.FullSize) 
                    iColorPosition = ContentAlignment.MiddleCenter;

                switch (iColorPosition)
                {
                    case ContentAlignment.BottomCenter:
                        // Bottom rows keep cDrawMargin from the lower edge; center columns split
                        // the free width evenly.
                        iTop = this.Height - this._ImageColor.Height - cDrawMargin;
                        iLeft = (this.Width - this._ImageColor.Width) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                        iTop = this.Height - this._ImageColor.Height - cDrawMargin;
                        iLeft = cDrawMargin;
                        break;
                    case ContentAlignment.BottomRight:
                        iTop = this.Height - this._ImageColor.Height - cDrawMargin;
                        iLeft = this.Width - this._ImageColor.Width - cDrawMargin;
                        break;
                    case ContentAlignment.MiddleCenter:
                        // Middle rows center vertically: with Height 30 and a Size_4 swatch of 7
                        // pixels, iTop = (30 - 7) / 2 = 11 and, for MiddleLeft, iLeft = 7.
                        iTop = (this.Height - this._ImageColor.Height) / 2;
                        iLeft = (this.Width - this._ImageColor.Width) / 2;
                        break;
                    case ContentAlignment.MiddleLeft:
                        iTop = (this.Height - this._ImageColor.Height) / 2;
                        iLeft = cDrawMargin;
                        break;
                    case ContentAlignment.MiddleRight:
                        iTop = (this.Height - this._ImageColor.Height) / 2;
                        iLeft = this.Width - this._ImageColor.Width - cDrawMargin;
                        break;
                    case ContentAlignment.TopCenter:
                        iTop = cDrawMargin;
                        iLeft = (this.Width - this._ImageColor.Width) / 2;
                        break;
                    case ContentAlignment.TopLeft:
                        iTop = cDrawMargin;
                        iLeft = cDrawMargin;
                        break;
                    case ContentAlignment.TopRight:
                        iTop = cDrawMargin;
                        iLeft = this.Width - this._ImageColor.Width - cDrawMargin;
                        break;
                }
                // iLeft and iTop also anchor the color-name text below, so they must be set before
                // this point.
                e.Graphics.DrawImage(this._ImageColor, iLeft, iTop);

                if (this._bShowColorName)
                {
                    // Named colors show their name; any other color shows as #RRGGBB.
                    if(_SelectedColor.IsNamedColor)
                    {
                        _sColorName = _SelectedColor.Name;
                    }
                    else
                    {
                        // ToArgb gives alpha in the top byte; for FromArgb(128, 64, 64) the string
                        // is 0xFF804040, and keeping its last six digits yields #804040, dropping
                        // alpha.
                        _sColorName = String.Format("0x{0:X8}", _SelectedColor.ToArgb());
                        _sColorName = "#" + _sColorName.Substring(_sColorName.Length - 6, 6);
                    }
                    if (!String.IsNullOrWhiteSpace(_sColorName))
                    {
                        using (Brush _brush = new SolidBrush(this.ForeColor))
                        {
                            SizeF stringMeasure = TextRenderer.MeasureText(_sColorName, this.Font);
                            int iFontHeight = (int)stringMeasure.Height;

                            // Text starts 2 pixels right of the swatch and is vertically centered
                            // on it using the measured text height.
                            iLeft += this._ImageColor.Width + 2;
                            iTop += ((this._ImageColor.Height - iFontHeight) / 2);

                            e.Graphics.DrawString(_sColorName, this.Font, _brush, iLeft, iTop);
                        }
                    }
                }
            }
        }
        #endregion

        #region "Draw colors"
        private void _SetImageColor()
        {
            _ImageColor = _DrawImageColor();
        }
        private Image _DrawImageColor()
        {
            Color _Color = _SelectedColor;
            // An empty color is painted as white.
            if (_Color.IsEmpty) _Color = Color.White;

            int iWidth = _ImageWidth;
            int iHeight = _ImageHeight;

            switch (_AutoSizeH)
            {
                case ENUM_AutoSize.FullSize:
                    // The margin counts once when both sizes are FullSize and twice otherwise;
                    // with Height 30 that gives 23 or 16 pixels.
                    iHeight = this.Height - ((_AutoSizeW == ENUM_AutoSize.FullSize ? 1 : 2) * cDrawMargin);
                    break;
                case ENUM_AutoSize.Size_2:
                    iHeight = this.Height / 2;
                    break;
                case ENUM_AutoSize.Size_3:
                    iHeight = this.Height / 3;
                    break;
                case ENUM_AutoSize.Size_4:
                    iHeight = this.Height / 4;
                    break;
                case ENUM_AutoSize.Custom:
                    break;
            }

            switch (_AutoSizeW)
            {
                case ENUM_AutoSize.FullSize:
                    // Same rule for the width: Width 100 gives 93 when both are FullSize, 86 when
                    // only the width is.
                    iWidth = this.Width - ((_AutoSizeH == ENUM_AutoSize.FullSize ? 1 : 2) * cDrawMargin);
                    break;
                case ENUM_AutoSize.Size_2:
                    iWidth = this.Width / 2;
                    break;
                case ENUM_AutoSize.Size_3:
                    iWidth = this.Width / 3;
                    break;
                case ENUM_AutoSize.Size_4:
                    iWidth = this.Width / 4;
                    break;
                case ENUM_AutoSize.Custom:
                    break;
            }

            Image _Image;
            try
            {
                // The Bitmap constructor throws for a zero or negative size, such as Custom with
                // no width set or a very small control; the null result makes the paint skip the
                // swatch.
                _Image = new Bitmap(iWidth, iHeight);
            }
            catch (Exception)
            {
                _Image = null;
            }
            if (_Image != null)
            {
                using (Brush brush = new SolidBrush(_Color))
                {
                    // One pixel is taken off each side so the 1-pixel outline stays inside the
                    // bitmap.
                    Rectangle rect = new Rectangle(0,
                                                   0,
                                                   _Image.Width - 1,
                                                   _Image.Height - 1);

                    using (Graphics g = Graphics.FromImage(_Image))
                    {
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        
                        Pen _penColor;
                        // Without a border the outline uses the fill color, so it blends into the
                        // swatch.
                        if (_bImageColorDrawBorder)
                            _penColor = new Pen(Color.Black, 1);
                        else
                            _penColor = new Pen(_Color, 1);

                        // The radius is passed by reference through a local copy, so anything the
                        // call writes back never reaches _iRoundedCorner.
                        int iRounding = _iRoundedCorner;
                        cls_RoundedRectangle.DrawRoundedRectangle(g, rect, ref iRounding, _penColor, _Color, cls_RoundedRectangle.RectangleCorners.All);
                        _penColor.Dispose();
                    }
                }
            }
            return _Image;
        }
        #endregion

        #region "Preload colors menu"
        private void Preload_Lone()
        {
            // Empties the menu list.
            _lstMenuColors.Clear();
        }
        private void Preload_Forecolor()
        {
            STRUCT_ColorPicker _ColorPicker = new STRUCT_ColorPicker();
            
            // The list is cleared first so the palette replaces any earlier entries; each Add
            // stores a copy of the reused struct.
            _lstMenuColors.Clear();
            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.Black;
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.Blue;
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.Red;
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.Green;
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.FromArgb(128, 64, 64);
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.Magenta;
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.Yellow;
            _ColorPicker.Type = ENUM_ColorPicker.color;
            
            // The last color gets a bottom line and the browse entry a top line, separating the
            // two groups.
            _ColorPicker.Borders = ENUM_Border.Bottom;
            _lstMenuColors.Add(_ColorPicker);

            // Browse entry; its Transparent color is not used for selection because the dialog
            // result replaces it.
            _ColorPicker.Label = "Autre...";
            _ColorPicker.Color = Color.Transparent;
            _ColorPicker.Type = ENUM_ColorPicker.browse;
            _ColorPicker.Borders = ENUM_Border.Top;
            _lstMenuColors.Add(_ColorPicker);
        }
        private void Preload_Background()
        {
            STRUCT_ColorPicker _ColorPicker = new STRUCT_ColorPicker();

            _lstMenuColors.Clear();
            // First entry clears the color; its Bottom flag and the next entry's Top flag draw the
            // lines between them.
            _ColorPicker.Label = "Aucun";
            _ColorPicker.Color = Color.Transparent;
            _ColorPicker.Type = ENUM_ColorPicker.none;
            _ColorPicker.Borders = ENUM_Border.Bottom;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.White;
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.Top;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.FromArgb(255, 192, 192);
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.FromArgb(255, 224, 192);
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.FromArgb(255, 255, 192);
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.FromArgb(192, 255, 192);
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.FromArgb(192, 255, 255);
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.FromArgb(192, 192, 255);
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.None;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = null;
            _ColorPicker.Color = Color.FromArgb(255, 192, 255);
            _ColorPicker.Type = ENUM_ColorPicker.color;
            _ColorPicker.Borders = ENUM_Border.Bottom;
            _lstMenuColors.Add(_ColorPicker);

            _ColorPicker.Label = "Autre...";
            _ColorPicker.Color = Color.Transparent;
            _ColorPicker.Type = ENUM_ColorPicker.browse;
            _ColorPicker.Borders = ENUM_Border.Top;
            _lstMenuColors.Add(_ColorPicker);
        }
        private void BuildMenuColors()
        {
            // A fresh strip is built each time, so items and handlers from an earlier list do not
            // carry over.
            _cmnu_Color = new ContextMenuStrip();

            _cmnu_Color.ShowCheckMargin = false;
            _cmnu_Color.ShowImageMargin = true;
            
            foreach (STRUCT_ColorPicker _Color in _lstMenuColors)
            {
                STRUCT_ColorPicker _ColorPicker = _Color;
                // Index equals the entry's position in the menu, starting at 0.
                _ColorPicker.Index = _cmnu_Color.Items.Count;

                myToolStripMenuItem mnuItem = new myToolStripMenuItem();
                mnuItem.Text = _ColorPicker.Label;
                // Color entries show their own color; none, label and browse entries take the
                // color selected at build time.
                if (_ColorPicker.Type == ENUM_ColorPicker.color)
                {
                    mnuItem.BackColor = _ColorPicker.Color;
                }
                else
                {
                    mnuItem.BackColor = _SelectedColor;
                }
                // The Tag copy, including Index, is what the click handler and the painters read
                // back.
                mnuItem.Tag = _ColorPicker;
                mnuItem.Click += new System.EventHandler(Menu_Color_Click);
                _cmnu_Color.Items.Add(mnuItem);
            }

            _cmnu_Color.Opening += new System.ComponentModel.CancelEventHandler(_cmnu_Color_Opening);
            _cmnu_Color.Closed  += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(_cmnu_Color_Closed);

            // The renderer keeps the color selected at this moment for label entries and
            // separators; later selections do not change it until the menu is rebuilt.
            _cmnu_Color.Renderer = new MyRenderer(_SelectedColor);

            // Hands the strip to the base split button through its _DropDowOpenMenu member.
            this._DropDowOpenMenu = _cmnu_Color;
        }
        private class myToolStripMenuItem : ToolStripMenuItem
        {
            /// <summary>
            /// After the default painting, a hovered item is filled with its entry color, inset 1
            /// pixel top and bottom, and gets a white box with a black frame at its left holding
            /// the character "4" in the Webdings font.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                Color _highlight = Color.FromArgb(196, 225, 255);
                Font icoFont = new Font("Webdings", 10, FontStyle.Regular);
                base.OnPaint(e);
                if (this.Selected)
                {
                    Rectangle r;
                    // Assumes every item's Tag holds a STRUCT_ColorPicker, which BuildMenuColors
                    // ensures.
                    STRUCT_ColorPicker _structRef = (STRUCT_ColorPicker)this.Tag;
                    r = e.ClipRectangle;
                    r.Y += 1;
                    r.Height -= 2;
                    e.Graphics.FillRectangle(new SolidBrush(_structRef.Color), r);

                    r = e.ClipRectangle;
                    Rectangle symbol = new Rectangle(r.X + 3, e.ClipRectangle.Y + 2, e.ClipRectangle.Height - 3, e.ClipRectangle.Y+ e.ClipRectangle.Height - 5);
                    e.Graphics.FillRectangle(new SolidBrush(Color.White), symbol);
                    e.Graphics.DrawRectangle(new Pen(Color.Black, 1.0f), symbol);

                    //Paint Font
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;

                    e.Graphics.DrawString("4", icoFont, Brushes.Black, symbol, format);
                }
            }
        }
        private class MyRenderer : ToolStripProfessionalRenderer
        {
            private Color colorSelected = Color.FromArgb(196, 225, 255);
            private Color _DefaultBackColor;

            public MyRenderer(Color this_DefaultBackColor)
            {
                this._DefaultBackColor = this_DefaultBackColor;
            }
            /// <summary>
            /// Fills each entry with its back color, or with the build-time selected color for
            /// label entries, then adds the gray lines requested by its border flags.
            /// </summary>
            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                STRUCT_ColorPicker _Color = (STRUCT_ColorPicker)e.Item.Tag;
                Color _paintColor = ((_Color.Type == ENUM_ColorPicker.label) ? _DefaultBackColor : e.Item.BackColor);

                Rectangle rect = new Rectangle(Point.Empty, e.Item.Size);
                SolidBrush colorRect = new SolidBrush(_paintColor);
                e.Graphics.FillRectangle(colorRect, rect);

                if (Flags.cls_Flags.IsSet(_Color.Borders, ENUM_Border.Top))
                {
                    e.Graphics.DrawLine(new Pen(Color.Gray, 2.0F), rect.X, rect.Y, rect.Width, rect.Y);
                }
                if (Flags.cls_Flags.IsSet(_Color.Borders, ENUM_Border.Bottom))
                {
                    e.Graphics.DrawLine(new Pen(Color.Gray, 2.0F), rect.X, rect.Y + rect.Height, rect.Width, rect.Y + rect.Height);
                }
            }
            protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
            {
                Rectangle rect = new Rectangle(Point.Empty, e.Item.Size);
                SolidBrush colorRect = new SolidBrush(_DefaultBackColor);
                e.Graphics.FillRectangle(colorRect, rect);

                // With rect.Y at 0 this is half the separator height, so the line runs through its
                // middle.
                int dist = (rect.Height - rect.Y) / 2;
                e.Graphics.DrawLine(new Pen(Color.Gray, 1.0F), rect.X, dist, rect.Width, dist);
            }
        }

        /// <summary>
        /// Shows a hand cursor while the menu is open and, if the base class reports a positive
        /// _MenuHeight, caps the drop-down height at that value.
        /// </summary>
        private void _cmnu_Color_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ToolStripDropDown ctl = (ToolStripDropDown)sender;

            _cmnu_Color.Cursor = Cursors.Hand;
            if (this._MenuHeight > 0)
            {
                // Width gets one spare pixel so the cap limits only the height.
                ctl.MaximumSize = new Size(ctl.Width + 1, this._MenuHeight);
            }
        }

        private void _cmnu_Color_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Restores the cursor set when the menu opened.
            _cmnu_Color.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Turns a clicked entry into the new selection; a sender that is not a menu item with an
        /// entry Tag is ignored.
        /// </summary>
        private void Menu_Color_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem lstMenuColors;
            STRUCT_ColorPicker _ColorPicker;
            try
            {
                lstMenuColors = (ToolStripMenuItem)sender;
                _ColorPicker = (STRUCT_ColorPicker)lstMenuColors.Tag;
            }
            catch (Exception)
            {
                return;
            }

            switch (_ColorPicker.Type)
            {
                case ENUM_ColorPicker.color:
                    _CurrentSelectedItem = _ColorPicker;
                    break;
                case ENUM_ColorPicker.label:
                    _CurrentSelectedItem = _ColorPicker;
                    break;
                case ENUM_ColorPicker.none:
                    _CurrentSelectedItem = _ColorPicker;
                    // A none entry stores Color.Empty, which the swatch then paints as white.
                    _CurrentSelectedItem.Color = new Color();
                    break;
                case ENUM_ColorPicker.browse:
                    cls_Color ColorBrowser = new cls_Color();

                    Color currColor = _SelectedColor;
                    // A cancelled dialog returns before anything changes, so no event is raised.
                    if (!ColorBrowser.ShowDialog(ref currColor, _bBrowseFullOpen))
                        return;

                    _CurrentSelectedItem = _ColorPicker;
                    _CurrentSelectedItem.Color = currColor;
                    break;
            }
            // Only the color is copied back; the menu is not rebuilt, so non-color entries keep
            // their build-time color.
            _SelectedColor = _CurrentSelectedItem.Color;

            this.Invalidate();

            // Handlers receive a copy of the entry with the final color, including the chosen
            // dialog color for browse entries.
            ColorPickerEventArgs col = new ColorPickerEventArgs(_CurrentSelectedItem);
            OnColorSelected(this, col);
        }
        #endregion

        #region "Methods"

        /// <summary>
        /// Add menu to the color picker
        /// </summary>
        public void AddMenuColors(List<STRUCT_ColorPicker> this_Colors)
        {
            // A null argument keeps the current list; otherwise the caller's list is stored
            // itself, not copied, and the menu is rebuilt either way.
            if (this_Colors != null)
                this._lstMenuColors = this_Colors;
            BuildMenuColors();
        }

        /// <summary>
        /// Opens the browse color dialog
        /// </summary>
        public void BrowseColor()
        {
            // Updates and repaints the selected color from the dialog but, unlike a menu click,
            // raises no _cpColorSelected event.
            cls_Color ColorBrowser = new cls_Color();

            Color currColor = _SelectedColor;
            if (!ColorBrowser.ShowDialog(ref currColor, _bBrowseFullOpen))
                return;

            _SelectedColor = currColor;
            this.Invalidate();
        }
        #endregion
    }
}
