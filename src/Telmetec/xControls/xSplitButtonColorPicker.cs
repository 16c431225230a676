/*
 * Draws a split button that shows the current color as a swatch on top of the base button's
 * painting, and offers a drop-down menu of color choices. Setting _cpPreloadMenu or calling
 * _AddMenuColors fills _lstMenuColors and then rebuilds the context menu through BuildMenuColors.
 * Each menu item keeps its STRUCT_ColorPicker in Tag, and the click handler, the item painter and
 * the renderer all cast it back from there. A click updates _SelectedColor, repaints and raises
 * _cpColorSelected. On every paint the swatch bitmap is rebuilt from the auto-size modes, the
 * custom size, the corner radius and the border flag, then placed by the alignment setting, with
 * the color name written beside it when that option is on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telmetec.Colors;
using Telmetec.Flags;
using Telmetec.RoundedRectangles;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Telmetec.xControls
{
    public class xSplitButtonColorPicker : xSplitButton
    {
        #region ENUMS
        /// <summary>
        /// Applied to each axis on its own by _DrawImageColor. Custom keeps _ImageWidth or
        /// _ImageHeight. FullSize subtracts cDrawMargin, and when both axes are FullSize,
        /// PaintImageColor also forces centered alignment.
        /// </summary>
        public enum ENUM_AutoSize
        {
            Custom,   // Height or Width is defined
            FullSize,   // Height or Width = control width or height
            Size_2,   // Height or Width = control width / 2 or height / 2
            Size_3,   // Height or Width = control width / 3 or height / 3
            Size_4    // Height or Width = control width / 4 or height / 4
        }
        /// <summary>
        /// Values act as bit flags that MyRenderer tests one at a time, so All (1|2 = 3) draws both
        /// the top line and the bottom line.
        /// </summary>
        public enum ENUM_Border
        {
            None = 0,
            Top = 1,
            Bottom = 2,
            All = 3
        }
        public enum ENUM_ColorList
        {
            None,              // Nothing
            Background,       // Colors for background color and backcolor
            Forecolor        // Colors for forecolor
        }
        /// <summary>
        /// Menu_Color_Click keeps the item's own color for color and label items, resets it to
        /// Color.Empty for none, and opens the color dialog for browse.
        /// </summary>
        public enum ENUM_ColorPicker
        {
            color,   // regular item with a color
            label,   // regular item with a label
            none,    // regular item with "default color"
            browse   // Call the browse dialog for a custom color
        }
        #endregion
        #region STRUCT
        /// <summary>
        /// A struct, so each List.Add, each Tag assignment and each event argument holds its own
        /// copy, and changing one copy never changes another.
        /// </summary>
        public struct STRUCT_ColorPicker
        {   // Structure for the custom color menu items
            public Color Color;   // color affected for this item
            public string Label;   // Label displayed for this item
            public ENUM_ColorPicker Type;  // Type of item
            /// <summary>
            /// Set from the item's position in the strip by BuildMenuColors, only on the copy
            /// stored in Tag; _PerformSelectColor uses -1.
            /// </summary>
            public Int32 Index;    // Index of this item in the custom menu
            public ENUM_Border Borders;    // Border around the item
        }
        #endregion
        #region Constants
        /// <summary>
        /// Pixel gap between the swatch and the control edge, also subtracted from the size in
        /// FullSize mode.
        /// </summary>
        private const Int32 cDrawMargin = 7;
        /// <summary>
        /// Lower bound enforced only by the width and height setters; the backing fields start at 0
        /// until a setter runs.
        /// </summary>
        private const Int32 cMinSize = 10;
        #endregion

        #region Variables
        /// <summary>
        /// new Color() is Color.Empty, which the swatch paints as white; picking a none item sets
        /// it back to empty.
        /// </summary>
        private Color _SelectedColor = new Color();
        /// <summary>
        /// Source list for BuildMenuColors. _AddMenuColors stores the caller's list object itself,
        /// so a later preload clears and refills that same list.
        /// </summary>
        private List<STRUCT_ColorPicker> _lstMenuColors = new List<STRUCT_ColorPicker>();
        private ENUM_ColorList _PreloadMenu;
        private ContextMenuStrip _cmnu_Color;
        /// <summary>
        /// Last item chosen from the menu, with its Color replaced for none and browse items before
        /// the event is raised.
        /// </summary>
        private STRUCT_ColorPicker _CurrentSelectedItem;
        /// <summary>
        /// Rebuilt on every paint by _SetImageColor; it stays null when the bitmap cannot be
        /// created.
        /// </summary>
        private Image _ImageColor;
        private Int32 _ImageWidth;
        private Int32 _ImageHeight;
        private String _sColorName = "";
        private Boolean _bShowImageColor = true;
        private ENUM_AutoSize _AutoSizeH = ENUM_AutoSize.FullSize;
        private ENUM_AutoSize _AutoSizeW = ENUM_AutoSize.Size_4;
        /// <summary>
        /// Copied into a local before being passed by ref to the rounded-rectangle call, so that
        /// call cannot change the stored radius.
        /// </summary>
        public Int32 _iRoundedCorner = 0;
        private Boolean _bImageColorDrawBorder = true;
        private ContentAlignment _ColorPicker_ImageAlign = ContentAlignment.MiddleLeft;
        private Boolean _bShowColorName = false;
        private Boolean _bBrowseFullOpen = false;
        #endregion
        #region Event
        public delegate void ColorSelectedHandler(object sender, ColorPickerEventArgs e);
        public event ColorSelectedHandler _cpColorSelected;
        /// <summary>
        /// The null check is needed because the event delegate is null while nobody has subscribed.
        /// </summary>
        protected virtual void OnColorSelected(object sender, xSplitButtonColorPicker.ColorPickerEventArgs e)
        {
            if (_cpColorSelected != null)
            {
                _cpColorSelected(sender, e);
            }
        }
        /// <summary>
        /// Wraps one STRUCT_ColorPicker value; the three shortcut properties read its fields.
        /// </summary>
        public class ColorPickerEventArgs : EventArgs
        {
            private STRUCT_ColorPicker _eventColorPicker;   // value selected
            public ColorPickerEventArgs(STRUCT_ColorPicker eventColorPicker)
            {
                this._eventColorPicker = eventColorPicker;
            }
            public STRUCT_ColorPicker _Value
            {   // Full structure
                get { return _eventColorPicker; }
            }
            public Color _Color
            {   // color affected for selected item
                get { return _eventColorPicker.Color; }
            }
            public String _Label
            {   // label of selected item
                get { return _eventColorPicker.Label; }
            }
            public ENUM_ColorPicker _Type
            {   // Type of item
                get { return _eventColorPicker.Type; }
            }
        }
        #endregion
        #region COMMONS

        [Category("DropDown ColorPicker"), Description("Contains the current active color"), DefaultValue(typeof(ENUM_ColorList), "None")]
        public ENUM_ColorList _cpPreloadMenu
        {
            get
            {
                return (_PreloadMenu);
            }
            // Background and Forecolor clear the list and refill it, while None leaves the current
            // list as it is. The menu is rebuilt in every case, so a list given to _AddMenuColors
            // survives setting None.
            set
            {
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
        [Category("DropDown ColorPicker"), Description("Indicates whether the name of the color sould be displayed"), DefaultValue(false)]
        public Boolean _cpShowColorName
        {
            get
            {
                return (_bShowColorName);
            }
            set
            {
                _bShowColorName = value;
                this.Invalidate();
            }
        }
        [Category("DropDown ColorPicker"), Description("Indicates whether the browse color dialog should be opened with custom colors."), DefaultValue(false)]
        public Boolean _cpBrowseFullOpen
        {
            get
            {
                return (_bBrowseFullOpen);
            }
            // Read only when the browse dialog is opened, from a browse menu item or from
            // _BrowseColor.
            set
            {
                _bBrowseFullOpen = value;
                this.Invalidate();
            }
        }
        #endregion
        #region IMAGE COLOR

        [Category("DropDown ColorPicker"), Description("Indicates whether the image color should be displayed."), DefaultValue(true)]
        public Boolean _cpShowImageColor
        {
            get { return (_bShowImageColor); }
            set { _bShowImageColor = value; this.Invalidate(); }
        }

        [Category("DropDown ColorPicker"), Description("Position of the colored image"), DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
        public ContentAlignment _cpImageColorAlign
        {
            get { return (_ColorPicker_ImageAlign); }
            set { _ColorPicker_ImageAlign = value; this.Invalidate(); }
        }

        [Category("DropDown ColorPicker"), Description("Indicates whether the width of the button is defined by user."), DefaultValue(typeof(ENUM_AutoSize), "Size_4")]
        public ENUM_AutoSize _cpImageColorAutoSizeW
        {
            get { return _AutoSizeW; }
            set { _AutoSizeW = value; this.Invalidate(); }
        }

        [Category("DropDown ColorPicker"), Description("Indicates whether the height of the button is defined by user."), DefaultValue(typeof(ENUM_AutoSize), "FullSize")]
        public ENUM_AutoSize _cpImageColorAutoSizeH
        {
            get { return _AutoSizeH; }
            set { _AutoSizeH = value; this.Invalidate(); }
        }

        [Category("DropDown ColorPicker"), Description("Indicates the width of the colored image (0 = full width)"), DefaultValue(0)]
        public Int32 _cpImageColorWidth
        {
            get { return (_ImageWidth); }
            // Any value below cMinSize, including 0, is stored as 10. The value is used only when
            // _cpImageColorAutoSizeW is Custom.
            set
            {
                _ImageWidth = value;
                if (_ImageWidth < cMinSize)
                {
                    _ImageWidth = cMinSize;
                }
                this.Invalidate();
            }
        }

        [Category("DropDown ColorPicker"), Description("Indicates the height of the colored image (0 = full height)"), DefaultValue(0)]
        public Int32 _cpImageColorHeight
        {
            get { return (_ImageHeight); }
            // Same clamping as the width: for example 4 becomes 10. Used only when
            // _cpImageColorAutoSizeH is Custom.
            set
            {
                _ImageHeight = value;
                if (_ImageHeight < cMinSize)
                {
                    _ImageHeight = cMinSize;
                }
                this.Invalidate();
            }
        }

        [Category("DropDown ColorPicker"), Description("Indicates whether the image color should have rounded corner."), DefaultValue(0)]
        public Int32 _cpRoundedCorner
        {
            get { return (_iRoundedCorner); }
            set { _iRoundedCorner = value; this.Invalidate(); }
        }

        [Category("DropDown ColorPicker"), Description("Indicates whether the border of the colored image should be drawn"), DefaultValue(true)]
        public Boolean _cpShowImageBorder
        {
            get { return (_bImageColorDrawBorder); }
            set { _bImageColorDrawBorder = value; this.Invalidate(); }
        }

        [Category("DropDown ColorPicker"), Description("Contains the current active color")]
        public Color _cpSelectedColor
        {
            get
            {
                return (_SelectedColor);
            }
            // Only repaints: no event is raised and the menu is not rebuilt, so non-color items
            // and the renderer keep the color captured at the last BuildMenuColors.
            set
            {
                _SelectedColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Base painting runs first so the swatch and its name are drawn over the button.
        /// </summary>
        protected override void OnPaint(PaintEventArgs paintEvent)
        {
            base.OnPaint(paintEvent);
            if (_bShowImageColor)
            {
                PaintImageColor(paintEvent);
            }
        }
        /// <summary>
        /// The swatch size comes from the control size in the auto-size modes, so a resize needs a
        /// full repaint.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Invalidate();
        }

        /// <summary>
        /// Places the freshly built swatch by alignment, measured from the control edges. Example:
        /// a 100x30 control, MiddleLeft, width Size_4 and height FullSize gives a 25x16 swatch with
        /// iY = (30 - 16) / 2 = 7 and iX = 7.
        /// </summary>
        private void PaintImageColor(PaintEventArgs e)
        {   // Draw the selected color
            Int32 iX = 0,
                  iY = 0;
            _SetImageColor();
            if (_ImageColor != null)
            {
                ContentAlignment Align = _ColorPicker_ImageAlign;
                // With both axes FullSize the swatch is one margin smaller than the control on
                // each axis, so centering leaves 3 pixels on each side after integer division.
                if (_AutoSizeW == ENUM_AutoSize.FullSize && _AutoSizeH == ENUM_AutoSize.FullSize)
                {
                    Align = ContentAlignment.MiddleCenter;
                }
                switch (Align)
                {
                    case ContentAlignment.BottomCenter:
                        iY = this.Height - _ImageColor.Height - cDrawMargin;
                        iX = (this.Width - _ImageColor.Width) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                        iY = this.Height - _ImageColor.Height - cDrawMargin;
                        iX = cDrawMargin;
                        break;
                    case ContentAlignment.BottomRight:
                        iY = this.Height - _ImageColor.Height - cDrawMargin;
                        iX = this.Width - _ImageColor.Width - cDrawMargin;
                        break;
                    case ContentAlignment.MiddleCenter:
                        iY = (this.Height - _ImageColor.Height) / 2;
                        iX = (this.Width - _ImageColor.Width) / 2;
                        break;
                    case ContentAlignment.MiddleLeft:
                        iY = (this.Height - _ImageColor.Height) / 2;
                        iX = cDrawMargin;
                        break;
                    case ContentAlignment.MiddleRight:
                        iY = (this.Height - _ImageColor.Height) / 2;
                        iX = this.Width - _ImageColor.Width - cDrawMargin;
                        break;
                    case ContentAlignment.TopCenter:
                        iY = cDrawMargin;
                        iX = (this.Width - _ImageColor.Width) / 2;
                        break;
                    case ContentAlignment.TopLeft:
                        iY = cDrawMargin;
                        iX = cDrawMargin;
                        break;
                    case ContentAlignment.TopRight:
                        iY = cDrawMargin;
                        iX = this.Width - _ImageColor.Width - cDrawMargin;
                        break;
                }
                e.Graphics.DrawImage(_ImageColor, iX, iY);

                if (_bShowColorName)
                {
                    // Known colors show their name; any other color shows as hex.
                    if (_SelectedColor.IsNamedColor)
                    {
                        _sColorName = _SelectedColor.Name;
                    }
                    else
                    {
                        // For example ARGB FF123456 formats as "0xFF123456", and the last six
                        // characters give "#123456", so alpha is dropped.
                        _sColorName = String.Format("0x{0:X8}", _SelectedColor.ToArgb());
                        _sColorName = "#" + _sColorName.Substring(_sColorName.Length - 6, 6);
                    }
                    if (!String.IsNullOrWhiteSpace(_sColorName))
                    {
                        using (Brush B = new SolidBrush(this.ForeColor))
                        {
                            SizeF size = TextRenderer.MeasureText(_sColorName, this.Font);
                            Int32 ifontHeigt = (Int32)size.Height;

                            // Text starts 2 pixels right of the swatch and is centered on its
                            // height. Example: a 16-pixel swatch and 13-pixel text move iY down by
                            // (16 - 13) / 2 = 1.
                            iX += _ImageColor.Width + 2;
                            iY += (_ImageColor.Height - ifontHeigt) / 2;
                            e.Graphics.DrawString(_sColorName, this.Font, B, iX, iY);
                        }
                    }
                }
            }
        }

        private void _SetImageColor()
        {
            _ImageColor = _DrawImageColor();
        }

        /// <summary>
        /// Height is computed before width, and a FullSize axis subtracts one margin when the other
        /// axis is also FullSize and two margins otherwise. Example: a 100x30 control with height
        /// FullSize and width Size_4 gives 25x16, while both FullSize gives 93x23.
        /// </summary>
        private Image _DrawImageColor()
        {
            Color ImageColor = _SelectedColor;
            if (ImageColor.IsEmpty) ImageColor = Color.White;
            Image UpdateImage;
            Int32 iWidth = _ImageWidth,
                  iHeight = _ImageHeight;

            switch (_AutoSizeH)
            {
                case ENUM_AutoSize.FullSize:
                    iHeight = this.Height - ((_AutoSizeW == ENUM_AutoSize.FullSize) ? 1 : 2) * cDrawMargin;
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
                    iWidth = this.Width - ((_AutoSizeH == ENUM_AutoSize.FullSize) ? 1 : 2) * cDrawMargin;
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
            // A zero or negative size makes the Bitmap constructor throw, for example Custom with
            // the fields never set or a FullSize control under 14 pixels tall. The method then
            // returns null and nothing is drawn.
            try
            {
                UpdateImage = new Bitmap(iWidth, iHeight);
            }
            catch (Exception)
            {
                UpdateImage = null;
            }

            if (UpdateImage != null)
            {
                using (Brush B = new SolidBrush(ImageColor))
                {
                    // One pixel smaller than the bitmap so that the 1-pixel outline's right and
                    // bottom edges land inside it.
                    Rectangle R = new Rectangle(0, 0, UpdateImage.Width - 1, UpdateImage.Height - 1);
                    using (Graphics G = Graphics.FromImage(UpdateImage))
                    {
                        Pen PenBorder;
                        G.CompositingQuality = CompositingQuality.HighQuality;
                        // Without a border the pen takes the fill color, so the outline blends
                        // into the swatch.
                        if (_bImageColorDrawBorder)
                        {
                            PenBorder = new Pen(Color.Black, 1);
                        }
                        else
                        {
                            PenBorder = new Pen(ImageColor, 1);
                        }
                        Int32 iRoundRadius = _iRoundedCorner;
                        cls_RoundedRectangle.DrawRoundedRectangle(G, R, ref iRoundRadius, PenBorder, ImageColor, cls_RoundedRectangle.RectangleCorners.All);
                        PenBorder.Dispose();
                    }
                }
            }

            return UpdateImage;
        }
        #endregion

        #region MenuColors
        private void Preload_Lone()
        {
            _lstMenuColors.Clear();
        }

        /// <summary>
        /// One struct variable is reused for every entry; each Add stores a copy, so reassigning
        /// its fields leaves earlier entries unchanged. Index stays 0 here and is set per item when
        /// the menu is built.
        /// </summary>
        private void Preload_Forecolor()
        {
            STRUCT_ColorPicker Item = new STRUCT_ColorPicker();
            _lstMenuColors.Clear();
            Item.Label = null;
            Item.Color = Color.Black;
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.Blue;
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.Red;
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.Green;
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.FromArgb(128, 64, 64);
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.Magenta;
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.Yellow;
            Item.Type = ENUM_ColorPicker.color;
            // A bottom line on the last color plus a top line on the browse item mark off the
            // browse entry.
            Item.Borders = ENUM_Border.Bottom;
            _lstMenuColors.Add(Item);

            Item.Label = "Autre...";
            // The browse item's color is never applied directly; Menu_Color_Click replaces it with
            // the dialog result.
            Item.Color = Color.Transparent;
            Item.Type = ENUM_ColorPicker.browse;
            Item.Borders = ENUM_Border.Top;
            _lstMenuColors.Add(Item);
        }

        /// <summary>
        /// Starts with a none item, which clears the selected color to Color.Empty when clicked,
        /// and ends with the same browse entry as the forecolor set.
        /// </summary>
        private void Preload_Background()
        {
            STRUCT_ColorPicker Item = new STRUCT_ColorPicker();
            _lstMenuColors.Clear();
            Item.Label = "Aucun";
            Item.Color = Color.Transparent;
            Item.Type = ENUM_ColorPicker.none;
            Item.Borders = ENUM_Border.Bottom;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.White;
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.Top;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.FromArgb(255, 192, 192);
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.FromArgb(255, 224, 192);
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.FromArgb(255, 255, 192);
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.FromArgb(192, 255, 192);
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.FromArgb(192, 255, 255);
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.FromArgb(192, 192, 255);
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.None;
            _lstMenuColors.Add(Item);
            Item.Label = null;
            Item.Color = Color.FromArgb(255, 192, 255);
            Item.Type = ENUM_ColorPicker.color;
            Item.Borders = ENUM_Border.Bottom;
            _lstMenuColors.Add(Item);
            Item.Label = "Autre...";
            Item.Color = Color.Transparent;
            Item.Type = ENUM_ColorPicker.browse;
            Item.Borders = ENUM_Border.Top;
            _lstMenuColors.Add(Item);
        }

        /// <summary>
        /// Creates a new strip on each call and attaches the handlers and renderer to it. Color
        /// items show their own color as BackColor, while every other type shows _SelectedColor as
        /// it was at build time, which is also the color handed to MyRenderer.
        /// </summary>
        private void BuildMenuColors()
        {
            _cmnu_Color = new ContextMenuStrip();
            _cmnu_Color.ShowCheckMargin = false;
            _cmnu_Color.ShowImageMargin = true;
            foreach (STRUCT_ColorPicker Col in _lstMenuColors)
            {
                // A copy is needed because the foreach variable cannot be modified; Index is set
                // from Items.Count before the Add, so it equals the item's position.
                STRUCT_ColorPicker sItem = Col;
                sItem.Index = _cmnu_Color.Items.Count;
                myToolStripMenuItem Item = new myToolStripMenuItem();
                Item.Text = sItem.Label;
                if (sItem.Type == ENUM_ColorPicker.color)
                {
                    Item.BackColor = sItem.Color;
                }
                else
                {
                    Item.BackColor = _SelectedColor;
                }
                Item.Tag = sItem;
                Item.Click += new EventHandler(Menu_Color_Click);
                _cmnu_Color.Items.Add(Item);
            }
            _cmnu_Color.Opening += new System.ComponentModel.CancelEventHandler(_cmnu_Color_Opening);
            _cmnu_Color.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this._cmnu_Color_Closed);
            _cmnu_Color.Renderer = new MyRenderer(_SelectedColor);
            _DropDowOpenMenu = _cmnu_Color;
        }

        /// <summary>
        /// When _MenuHeight is positive, the drop-down is capped at that height, with the width
        /// kept one pixel wider than its current width.
        /// </summary>
        void _cmnu_Color_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ToolStripDropDown MenuDrop = (ToolStripDropDown)sender;
            _cmnu_Color.Cursor = Cursors.Hand;

            if (_MenuHeight > 0)
            {   // the menu height is restricted
                MenuDrop.MaximumSize = new System.Drawing.Size(MenuDrop.Width + 1, _MenuHeight);
            }
        }

        void _cmnu_Color_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            _cmnu_Color.Cursor = Cursors.Default;
        }
        /// <summary>
        /// A sender that is not a menu item, or a Tag that is not a STRUCT_ColorPicker, makes the
        /// handler return without any change or event.
        /// </summary>
        private void Menu_Color_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem Item;
            STRUCT_ColorPicker MyItem;
            try
            {
                Item = (ToolStripMenuItem)sender;
                MyItem = (STRUCT_ColorPicker)Item.Tag;
            }
            catch (Exception)
            {
                return;
            }

            switch (MyItem.Type)
            {
                case ENUM_ColorPicker.color:
                    _CurrentSelectedItem = MyItem;
                    break;
                case ENUM_ColorPicker.label:
                    _CurrentSelectedItem = MyItem;
                    break;
                case ENUM_ColorPicker.none:
                    _CurrentSelectedItem = MyItem;
                    // new Color() is Color.Empty, so the swatch falls back to white and
                    // subscribers receive an empty color.
                    _CurrentSelectedItem.Color = new Color();
                    break;
                case ENUM_ColorPicker.browse:
                    cls_Color baseColorPickerDialog = new cls_Color();
                    Color myColor = _SelectedColor;
                    // A false result is treated as cancel: the selected color, the current item
                    // and the event are all left untouched.
                    if (!baseColorPickerDialog.ShowDialog(ref myColor, this._bBrowseFullOpen))
                    {   // Cancelled
                        return;
                    }
                    // The event then carries the browse item's Type and Label together with the
                    // chosen color.
                    _CurrentSelectedItem = MyItem;
                    _CurrentSelectedItem.Color = myColor;
                    break;
                default:
                    break;
            }
            _SelectedColor = _CurrentSelectedItem.Color;
            Invalidate();
            ColorPickerEventArgs CPEventArgs = new ColorPickerEventArgs(_CurrentSelectedItem);
            OnColorSelected(this, CPEventArgs);
        }

        /// <summary>
        /// Raises _cpColorSelected with the current color and changes nothing. Index -1 marks this
        /// call apart from a menu none item, which also reports Type none but with an empty color.
        /// </summary>
        public void _PerformSelectColor()
        {
            STRUCT_ColorPicker defaultItem = new STRUCT_ColorPicker();
            defaultItem.Index = -1;
            defaultItem.Color = _SelectedColor;
            defaultItem.Borders = ENUM_Border.None;
            defaultItem.Label = "";
            defaultItem.Type = ENUM_ColorPicker.none;
            Invalidate();
            ColorPickerEventArgs CPEventArgs = new ColorPickerEventArgs(defaultItem);
            OnColorSelected(this, CPEventArgs);
        }

        /// <summary>
        /// A null list is ignored. Otherwise the list replaces the current one and the menu is
        /// rebuilt, while _cpPreloadMenu keeps its old value.
        /// </summary>
        public void _AddMenuColors(List<STRUCT_ColorPicker> this_Colors)
        {
            if (this_Colors != null)
            {
                _lstMenuColors = this_Colors;
                BuildMenuColors();
            }
        }

        /// <summary>
        /// Unlike the browse menu item, this updates only _SelectedColor and repaints; it does not
        /// raise _cpColorSelected or change _CurrentSelectedItem.
        /// </summary>
        public void _BrowseColor()
        {
            cls_Color baseColorPickerDialog = new cls_Color();
            Color myColor = _SelectedColor;
            if (!baseColorPickerDialog.ShowDialog(ref myColor, this._bBrowseFullOpen))
            {   // Cancelled
                return;
            }
            _SelectedColor = myColor;
            Invalidate();
        }

        /// <summary>
        /// When the item is highlighted, paints over the base drawing: the item's color fills the
        /// whole row, then a white box with a black border near the left edge holds one glyph in
        /// the Webdings font. The cast of Tag relies on BuildMenuColors always storing a
        /// STRUCT_ColorPicker there.
        /// </summary>
        private class myToolStripMenuItem : ToolStripMenuItem
        {
            protected override void OnPaint(PaintEventArgs e)
            {
                Color colorSelected = Color.FromArgb(196, 225, 255);
                Font Marlett = new Font("Webdings", 10F, FontStyle.Regular);

                base.OnPaint(e);
                if (this.Selected)
                {
                    Rectangle XRect;
                    STRUCT_ColorPicker MyItem = (STRUCT_ColorPicker)this.Tag;
                    XRect = e.ClipRectangle;
                    // Shrinks the fill by one pixel at the top and one at the bottom, so the row
                    // edges stay visible.
                    XRect.Y += 1;
                    XRect.Height -= 2;

                    e.Graphics.FillRectangle(new SolidBrush(MyItem.Color), XRect);

                    XRect = e.ClipRectangle;
                    // The box is square-ish, sized from the row height. Example: a clip of
                    // (0,0,120,22) gives a box at (3,2) that is 19 wide and 17 high.
                    Rectangle XRect2 = new Rectangle(XRect.X + 3, e.ClipRectangle.Y + 2, e.ClipRectangle.Height - 3, e.ClipRectangle.Y + e.ClipRectangle.Height - 5);

                    e.Graphics.FillRectangle(new SolidBrush(Color.White), XRect2);
                    e.Graphics.DrawRectangle(new Pen(Color.Black, 1), XRect2);
                    StringFormat XStringFormat = new StringFormat();
                    XStringFormat.Alignment = StringAlignment.Center;
                    XStringFormat.LineAlignment = StringAlignment.Center;
                    e.Graphics.DrawString("4", Marlett, Brushes.Black, XRect2, XStringFormat);
                }
            }
        }
        /// <summary>
        /// Receives the color that was selected when the menu was built; label items and separators
        /// use it as their background.
        /// </summary>
        private class MyRenderer : ToolStripProfessionalRenderer
        {
            private Color _DefaultBackColor;
            private Color colorSelected = Color.FromArgb(196, 225, 255);

            public MyRenderer(Color this_DefaultBackColor)
            {
                _DefaultBackColor = this_DefaultBackColor;
            }

            /// <summary>
            /// Label items take the build-time color, and every other item takes its own BackColor
            /// set in BuildMenuColors. Gray 2-pixel lines are then drawn for the Top and Bottom
            /// flags, so an item flagged All gets both.
            /// </summary>
            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                STRUCT_ColorPicker MyItem = (STRUCT_ColorPicker)e.Item.Tag;
                Color _BackColor;

                _BackColor = e.Item.BackColor;
                if (MyItem.Type == ENUM_ColorPicker.label)
                {
                    _BackColor = _DefaultBackColor;
                }

                Rectangle currentSelection = new Rectangle(Point.Empty, e.Item.Size);
                SolidBrush Background = new SolidBrush(_BackColor);
                e.Graphics.FillRectangle(Background, currentSelection);

                if (cls_Flags.IsSet<ENUM_Border>(MyItem.Borders, ENUM_Border.Top))
                {   // Top Border
                    e.Graphics.DrawLine(new Pen(Color.Gray, 2), currentSelection.X, currentSelection.Y, currentSelection.Width, currentSelection.Y);
                }
                if (cls_Flags.IsSet<ENUM_Border>(MyItem.Borders, ENUM_Border.Bottom))
                {   // Bottom Border
                    e.Graphics.DrawLine(new Pen(Color.Gray, 2), currentSelection.X, currentSelection.Y + currentSelection.Height, currentSelection.Width, currentSelection.Y + currentSelection.Height);
                }
            }

            /// <summary>
            /// The rectangle starts at Y = 0, so iY is half the item height: for example a 6-pixel
            /// separator gets its gray line at y = 3.
            /// </summary>
            protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
            {
                Rectangle currentSelection = new Rectangle(Point.Empty, e.Item.Size);
                SolidBrush Background = new SolidBrush(_DefaultBackColor);
                e.Graphics.FillRectangle(Background, currentSelection);

                Int32 iY = (currentSelection.Height - currentSelection.Y) / 2;
                e.Graphics.DrawLine(new Pen(Color.Gray, 1), currentSelection.X, iY, currentSelection.Width, iY);
            }

        }
        #endregion

    }
}
