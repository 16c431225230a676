/*
 * Implements a Windows Forms split button whose right strip, _ArrowButtonWidth pixels wide, opens
 * a ContextMenuStrip, shows a modal Form or raises _ClickArrow, while the rest of the face raises
 * the ordinary Click. Mouse, focus and key handlers update the hover, press and focus flags
 * through MouseInControl. OnPaint reads those flags to draw one of three styles, then the arrow,
 * then the custom text. OnCreateControl must run before any paint, because it creates the arrow
 * images and the child arrow button that OnPaint uses. The menu is resized on each arrow press and
 * toggled through _bMenuDropped and _bSkipNextOpen, which the menu's Closing handler updates.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Telmetec.xControls
{
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public class xSplitButton : Telmetec.SplitButton.ctl_CustomButtonFocus
    {
        #region PUBLIC PROPERTIES

        /// <summary>
        /// When true, only the right strip opens the dropdown and the rest of the face raises
        /// Click. When false, GetVisualStyle forces ENUM_VisualStyles.None and MouseInArrow treats
        /// the whole control as the arrow zone. OnClick then raises nothing, so every press opens
        /// the dropdown.
        /// </summary>
        bool _my_SplitButton = true;
        [Category("xSplitButton")]
        [Description("Indicates whether the DropDownButton also acts as a normal button.")]
        [DefaultValue(true)]
        public bool _SplitButton
        {
            get { return this._my_SplitButton; }
            set
            {
                this._my_SplitButton = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Size in pixels of the arrow triangle built by InitDropDownArrow. The setter keeps it at
        /// or above _iArrowSizeMin and widens _ArrowButtonWidth when the arrow would not fit in its
        /// strip.
        /// </summary>
        int _my_ArrowSize = 9;
        [Category("xSplitButton")]
        [Description("Size of the down arrow")]
        [DefaultValue(9)]
        public int _ArrowSize
        {
            get { return this._my_ArrowSize; }
            set
            {
                // The minimum is applied first. A larger value then widens the strip through the
                // _ArrowButtonWidth property rather than its field, so UpdateDropDownZone also
                // resizes the child button. Example: setting 3 stores 7, and setting 40 with a
                // 30-pixel strip stores 40 and makes the strip 40 wide. The images are rebuilt
                // because their bitmap size depends on this value.
                this._my_ArrowSize = value;

                // Avoid a too small value
                if (this._my_ArrowSize < _iArrowSizeMin)
                    this._my_ArrowSize = _iArrowSizeMin;

                // Avoid an arrow value larger than ArrowButtonWidth
                if (this._my_ArrowSize > this._my_ArrowButtonWidth)
                    this._ArrowButtonWidth = this._my_ArrowSize;

                // Init arrow image
                this.InitDropDownImages();

                this.Invalidate();
            }
        }

        /// <summary>
        /// Width of the right strip that acts as the arrow zone. The hit rectangle, the separator
        /// line, the Normal-style arrow button, the arrow centering and the child button width are
        /// all derived from Width minus this value.
        /// </summary>
        int _my_ArrowButtonWidth = 30;
        [Category("xSplitButton")]
        [Description("Width of the area used for the down arrow")]
        [DefaultValue(30)]
        public int _ArrowButtonWidth
        {
            get { return this._my_ArrowButtonWidth; }
            set
            {
                // The lower bound is the current arrow size, so with _ArrowSize 9 a value of 5
                // stores 9. UpdateDropDownZone then moves and resizes the child used in Enhanced
                // style.
                this._my_ArrowButtonWidth = value;

                // Avoid a too small value
                if (this._my_ArrowButtonWidth < this._my_ArrowSize)
                    this._my_ArrowButtonWidth = this._my_ArrowSize;

                this.UpdateDropDownZone();

                this.Invalidate();
            }
        }

        /// <summary>
        /// Used only by PaintArrow_Normal. The vertical part applies whenever the arrow is drawn
        /// there. The horizontal part applies only when the control is not split, because a split
        /// arrow is centered in its strip. In Enhanced style the child button centers the image
        /// instead.
        /// </summary>
        ContentAlignment _my_ArrowAlign = ContentAlignment.MiddleCenter;
        [Category("xSplitButton")]
        [Description("Indicates how the DropDownArrow should be aligned.")]
        [DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment _ArrowAlign
        {
            get { return this._my_ArrowAlign; }
            set
            {
                this._my_ArrowAlign = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Child control forming the arrow strip in Enhanced style. It stays null until
        /// OnCreateControl, which is why UpdateDropDownZone checks for null before touching it.
        /// </summary>
        Telmetec.SplitButton.ctl_CustomButtonFocus _customButtonArrow = null;

        /// <summary>
        /// Set by OnGotFocus and OnLostFocus. Read only by PaintButtonArrow_Normal, which draws the
        /// arrow strip in the Default state while the control has focus.
        /// </summary>
        bool _bFocusOnButton = false;

        /// <summary>
        /// Hides only the arrow image. Hit testing depends on _ImageDropDown being non-null, not on
        /// this flag, so a hidden arrow's strip still opens the dropdown.
        /// </summary>
        bool _my_ShowArrow = true;
        [Category("xSplitButton")]
        [Description("Indicates whether the DropDownArrow should be displayed.")]
        [DefaultValue(true)]
        public bool _ShowArrow
        {
            get { return this._my_ShowArrow; }
            set
            {
                this._my_ShowArrow = value;
                this.Invalidate();
            }
        }

        ENUM_VisualStyles _my_VisualStyle = ENUM_VisualStyles.None;
        [Category("xSplitButton")]
        [Description("Indicates whether the button should be displayed with visual style.")]
        [DefaultValue(ENUM_VisualStyles.None)]
        public ENUM_VisualStyles _VisualStyle
        {
            get { return this._my_VisualStyle; }
            set
            {
                // Any style other than None calls Application.EnableVisualStyles. If that throws,
                // the property falls back to None without reporting it. UpdateDropDownZone runs in
                // both cases so the child arrow button matches the strip.
                this._my_VisualStyle = value;

                // Check if we can apply a visual style
                if (this._my_VisualStyle != ENUM_VisualStyles.None)
                {
                    try
                    {
                        Application.EnableVisualStyles();
                    }
                    catch (Exception)
                    {
                        this._my_VisualStyle = ENUM_VisualStyles.None;
                    }
                }
                this.UpdateDropDownZone();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Drawn by PaintCustomText on top of everything else. It is separate from the inherited
        /// Text property, and a null, empty or whitespace value draws nothing.
        /// </summary>
        string _my_Text = "";
        [Category("xSplitButton")]
        [Description("Customized text.")]
        [DefaultValue("")]
        public string _Text
        {
            get { return this._my_Text; }
            set
            {
                this._my_Text = value;
                this.Invalidate();
            }
        }

        ContentAlignment _my_TextAlign = ContentAlignment.MiddleCenter;
        [Category("xSplitButton")]
        [Description("Customized text.")]
        [DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment _TextAlign
        {
            get { return this._my_TextAlign; }
            set
            {
                this._my_TextAlign = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Null until set. On the first paint with text, PaintCustomText copies the control's Font
        /// into this field, so later Font changes are not picked up by the custom text unless this
        /// property is reset to null.
        /// </summary>
        Font _my_TextFont;
        [Category("xSplitButton")]
        [Description("Customized text font.")]
        public Font _TextFont
        {
            get { return this._my_TextFont; }
            set
            {
                this._my_TextFont = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Starts as Color.Empty. At the first paint with text it is replaced by ForeColor and
        /// kept, in the same way as _TextFont.
        /// </summary>
        Color _my_TextColor;
        [Category("xSplitButton")]
        [Description("Customized text color.")]
        public Color _TextColor
        {
            get { return this._my_TextColor; }
            set
            {
                this._my_TextColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Distance in pixels from the edges that the text is anchored to. It is ignored on a
        /// centered axis. Example: TopLeft with padding 4 anchors the text at (4,4), while
        /// MiddleLeft anchors it at (4, Height/2).
        /// </summary>
        int _my_TextPadding = 0;
        [Category("xSplitButton")]
        [Description("Customized text padding.")]
        [DefaultValue(0)]
        public int _TextPadding
        {
            get { return this._my_TextPadding; }
            set
            {
                this._my_TextPadding = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Arrow position from the last PaintArrow_Normal call, recomputed on every paint and used
        /// only for that draw.
        /// </summary>
        int _iImageDropDown_X = 0;
        int _iImageDropDown_Y = 0;

        /// <summary>
        /// _ImageDropDown is the arrow currently shown and refers to either the Normal or the
        /// Disable bitmap. While it is null, GetImageRectArrow returns an empty rectangle, so the
        /// pointer is never seen as inside the arrow.
        /// </summary>
        Image _ImageDropDown;
        Image _ImageDropDown_Normal;
        Image _ImageDropDown_Disable;

        /// <summary>
        /// Refreshed by MouseInControl and the mouse handlers. OnMouseDown and OnClick read them to
        /// choose between dropdown and Click, and the painting methods read them to pick colors and
        /// button states.
        /// </summary>
        bool _bMouseInArrow = false;
        bool _bMouseInButton = false;
        bool _bMouseDown = false;

        /// <summary>
        /// Horizontal placement of the dropdown relative to the button. When _ExpandWidth is true,
        /// positioning uses Center instead, but DropDownExpandWidth still reads this value to align
        /// the item text.
        /// </summary>
        HorizontalAlignment _my_OpenAlign = HorizontalAlignment.Right;
        [Category("xSplitButton")]
        [Description("Indicates how the DropDownMenu/Form should be horizontaly aligned.")]
        [DefaultValue(HorizontalAlignment.Right)]
        public HorizontalAlignment _OpenAlign
        {
            get { return this._my_OpenAlign; }
            set
            {
                this._my_OpenAlign = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Chooses what an arrow press opens. If the chosen Menu or Form is null, DoMouseDown
        /// raises _ClickArrow instead.
        /// </summary>
        ENUM_DropDownOpenAction _my_DropDowOpenAction = ENUM_DropDownOpenAction.Menu;
        [Category("xSplitButton")]
        [Description("The dropdown action to be performed.")]
        [DefaultValue(ENUM_DropDownOpenAction.Menu)]
        public ENUM_DropDownOpenAction _DropDowOpenAction
        {
            get { return this._my_DropDowOpenAction; }
            set
            {
                this._my_DropDowOpenAction = value;
            }
        }

        /// <summary>
        /// Shown modally by ShowDropdownForm, placed manually just below the button.
        /// </summary>
        Form _my_DropDowOpenForm;
        [Category("xSplitButton")]
        [Description("The form to display when the user clicks the dropdown arrow.")]
        public Form _DropDowOpenForm
        {
            get { return this._my_DropDowOpenForm; }
            set
            {
                this._my_DropDowOpenForm = value;
            }
        }

        /// <summary>
        /// Each time this control opens the menu it subscribes to the menu's Closing and
        /// ItemClicked events, and DropDownMenuStrip_Closing removes both. DoMouseDown and
        /// DropDownExpandWidth also change the menu's AutoSize, Height, Width and item sizes.
        /// </summary>
        ContextMenuStrip _my_DropDowOpenMenu = null;
        [Category("xSplitButton")]
        [Description("The DropDown menu to display when the user clicks the dropdown arrow.")]
        [DefaultValue(null)]
        public ContextMenuStrip _DropDowOpenMenu
        {
            get { return this._my_DropDowOpenMenu; }
            set
            {
                this._my_DropDowOpenMenu = value;
            }
        }

        /// <summary>
        /// _bMenuDropped is true from OpenDropdownMenu until the menu closes, and OnMouseDown uses
        /// it to toggle. _bSkipNextOpen makes ShowDropdownMenu ignore one call after an outside
        /// click closes the menu while the pointer is over the arrow. OnMouseEnter clears both
        /// flags.
        /// </summary>
        bool _bSkipNextOpen = false;
        bool _bMenuDropped = false;

        /// <summary>
        /// Fixed menu height in pixels. A value of 0 or less means the menu sizes itself; see
        /// DoMouseDown.
        /// </summary>
        int _my_MenuHeight = 0;
        [Category("xSplitButton")]
        [Description("Specify the height of the DropDown menu (0 = AutoSize).")]
        [DefaultValue(0)]
        public int _MenuHeight
        {
            get { return this._my_MenuHeight; }
            set
            {
                // A positive value is raised to the tallest item's height, so that one item at
                // least fits. Example: 10 with items 22 high stores 22. With no menu assigned the
                // helper returns -1 and the value is kept as given.
                this._my_MenuHeight = value;

                if (value > 0)
                {
                    int iMinHeight = this.GetDropDownMenuItemHeight();

                    if (iMinHeight != -1)
                    {
                        if (iMinHeight > this._my_MenuHeight)
                            this._my_MenuHeight = iMinHeight;
                    }
                }
            }
        }

        /// <summary>
        /// When true, DropDownExpandWidth stretches the menu and its items to the button's width,
        /// or to the magnet plus button width, and positioning switches to Center.
        /// </summary>
        bool _my_ExpandWidth = false;
        [Category("xSplitButton")]
        [Description("Indicates whether the DropDown menu must have the same width as the button.")]
        [DefaultValue(false)]
        public bool _ExpandWidth
        {
            get { return this._my_ExpandWidth; }
            set
            {
                this._my_ExpandWidth = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Last item clicked in the dropdown, set by DropDownMenuStrip_ItemClicked. It keeps its
        /// value after the menu closes and has no setter.
        /// </summary>
        ToolStripItem _my_ItemClicked = null;
        [Category("xSplitButton")]
        [Description("Returns the item clicked in the dropdown menu.")]
        [DefaultValue(null)]
        public ToolStripItem _ItemClicked
        {
            get { return this._my_ItemClicked; }
        }

        /// <summary>
        /// When not None and the control is split, choosing a menu item copies its text to the
        /// button's Text. Later presses on the main face then perform that item's click instead of
        /// raising Click.
        /// </summary>
        ENUM_SwitchMenu _my_SwitchMenu = ENUM_SwitchMenu.None;
        [Category("xSplitButton")]
        [Description("Indicates whether the menu text should be changed, based on items from the dropdown menu.")]
        [DefaultValue(ENUM_SwitchMenu.None)]
        public ENUM_SwitchMenu _SwitchMenu
        {
            get { return this._my_SwitchMenu; }
            set
            {
                this._my_SwitchMenu = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Set to true when an item is chosen in SwitchOnly mode. It is reset to false whenever the
        /// menu is opened and whenever the main face is clicked.
        /// </summary>
        bool _my_SwitchAbort = false;
        [Category("xSplitButton")]
        [Description("Indicates whether the menu text should be changed, based on items from the dropdown menu.")]
        [DefaultValue(false)]
        public bool _SwitchAbort
        {
            get { return this._my_SwitchAbort; }
        }

        /// <summary>
        /// Item whose click replaces the button's own Click in switch mode. It is cleared when an
        /// item is chosen while switch mode is off.
        /// </summary>
        private ToolStripItem _MenuItemSwitched = null;

        /// <summary>
        /// When set, every OnPaint moves and resizes this button so that it sits against the right
        /// edge of that control.
        /// </summary>
        Control _my_MagnetControl = null;
        [Category("xSplitButton")]
        [Description("The Control use to adjust the position of the DropDown button.")]
        [DefaultValue(null)]
        public Control _MagnetControl
        {
            get { return this._my_MagnetControl; }
            set
            {
                this._my_MagnetControl = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// When true and a magnet control is set, the dropdown is positioned relative to the magnet
        /// control, and ExpandWidth uses the combined width of both controls.
        /// </summary>
        bool _my_MagnetAlign = false;
        [Category("xSplitButton")]
        [Description("Indicates whether the menu should be aligned on the MagnetControl.")]
        [DefaultValue(false)]
        public bool _MagnetAlign
        {
            get { return this._my_MagnetAlign; }
            set
            {
                this._my_MagnetAlign = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Pixels added above and below the magnet's height. Example: with 2 and a magnet 23 high
        /// at Top 40, this button becomes 27 high at Top 38.
        /// </summary>
        int _my_MagnetAjustPixel = 0;
        [Category("xSplitButton")]
        [Description("Indicates the pixel(s) used to adjust the size of the MagnetButton.")]
        [DefaultValue(0)]
        public int _MagnetAjustPixel
        {
            get { return this._my_MagnetAjustPixel; }
            set
            {
                this._my_MagnetAjustPixel = value;
                this.Invalidate();
            }
        }

        #endregion

        #region PUBLIC EVENTS

        // Events declaration
        public event DropDownClickArrowHandler _ClickArrow;
        /// <summary>
        /// _DropDownFormOpening is raised just before the form is shown and _DropDownFormClosing
        /// after ShowDialog returns, carrying its DialogResult. _ClickArrow is raised from
        /// DoMouseDown when the arrow is pressed and nothing is set to open.
        /// </summary>
        public event DropDownFormOpeningHandler _DropDownFormOpening;
        public event DropDownFormClosingHandler _DropDownFormClosing;

        // Event arguments declaration
        public class PropertyDropDownFormEventArgs : EventArgs
        {
            /// <summary>
            /// Holds the value returned by ShowDialog in ShowDropdownForm. It is None until then,
            /// and the internal setter leaves handlers able only to read it.
            /// </summary>
            public DialogResult DialogResult { get; internal set; }

            public PropertyDropDownFormEventArgs()
            {
                this.DialogResult = DialogResult.None;
            }
        }

        // Event open methode declaration
        protected virtual void OnClickArrow(object sender, EventArgs e)
        {
            if (_ClickArrow != null)
            {
                _ClickArrow(sender, e);
            }
        }

        protected virtual void OnDropDownFormOpening(object sender, EventArgs e)
        {
            if (_DropDownFormOpening != null)
            {
                _DropDownFormOpening(sender, e);
            }
        }

        protected virtual void OnDropDownFormClosing(object sender, PropertyDropDownFormEventArgs e)
        {
            if (_DropDownFormClosing != null)
            {
                _DropDownFormClosing(sender, e);
            }
        }

        // Delegates declaration
        public delegate void DropDownClickArrowHandler(object sender, EventArgs e);
        public delegate void DropDownFormOpeningHandler(object sender, EventArgs e);
        public delegate void DropDownFormClosingHandler(object sender, PropertyDropDownFormEventArgs e);

        #endregion

        #region PUBLIC EVENT HANDLERS

        // Managed events
        protected override bool IsInputKey(Keys keyData)
        {
            // Down is normally a navigation key that the form may use to move focus. Returning
            // true delivers it to OnKeyDown instead.
            if (keyData.Equals(Keys.Down))
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            // Down opens the menu whatever _DropDowOpenAction is set to. ShowDropdownMenu does
            // nothing when the menu is null or empty. In either case the key is not passed on to
            // base.
            if (kevent.KeyCode.Equals(Keys.Down))
            {
                this.ShowDropdownMenu();
                return;
            }

            base.OnKeyDown(kevent);
        }

        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            base.OnKeyUp(kevent);
        }

        /// <summary>
        /// Override needed to init the button
        /// </summary>
        protected override void OnCreateControl()
        {
            // Do we use style to override OnPaint method? 
            SetStyle(ControlStyles.UserPaint, true);

            // Original proc
            base.OnCreateControl();

            // Init button image
            this.InitDropDownImages();

            // init the second button zone
            this._customButtonArrow = new Telmetec.SplitButton.ctl_CustomButtonFocus();
            // The child starts hidden because OnPaint shows it only in Enhanced style. It is
            // docked right at full height, with its width and Left set by UpdateDropDownZone.
            // Presses on the child go to the child itself, so its MouseDown is routed to
            // buttonDropDown_MouseDown.
            this._customButtonArrow._DisplayFocusCues = false;
            this._customButtonArrow.Top = 0;
            this._customButtonArrow.Height = this.Height;
            this._customButtonArrow.Visible = false;
            this._customButtonArrow.Dock = DockStyle.Right;
            this.Controls.Add(this._customButtonArrow);
            this._customButtonArrow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonDropDown_MouseDown);

            // Update
            this.UpdateDropDownZone();
        }

        /// <summary>
        /// Order of drawing: base face, style-specific arrow area, arrow image, then custom text,
        /// so the text ends up on top. It dereferences _customButtonArrow and, in the None and
        /// Normal styles, _ImageDropDown.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Original proc
            base.OnPaint(e);

            // Change property
            if (this._my_MagnetControl != null)
            {
                // Example: a magnet at Left 10, Top 20, 150 wide and 23 high, with adjust 1, puts
                // this button at Left 160, Top 19, with Height 25.
                this.Top = this._my_MagnetControl.Top - this._my_MagnetAjustPixel;
                this.Left = this._my_MagnetControl.Left + this._my_MagnetControl.Width;
                this.Height = this._my_MagnetControl.Height + (2 * this._my_MagnetAjustPixel);
            }

            // Second button is only visible in enhanced style
            this._customButtonArrow.Visible = (this.GetVisualStyle() == ENUM_VisualStyles.Enhanced);

            // Paint all buttons
            switch (this.GetVisualStyle())
            {
                case ENUM_VisualStyles.None:
                    this.PaintButtonArrow_None(e);
                    break;

                case ENUM_VisualStyles.Normal:
                    this.PaintButtonArrow_Normal(e);
                    break;

                case ENUM_VisualStyles.Enhanced:
                    this.PaintButtonArrow_Enhanced(e);
                    break;
            }

            // Paint arrow
            switch (this.GetVisualStyle())
            {
                // The None and Normal styles draw the arrow bitmap directly. Enhanced hands the
                // bitmap to the child button instead.
                case ENUM_VisualStyles.Normal:
                case ENUM_VisualStyles.None:
                    this.PaintArrow_Normal(e);
                    break;

                case ENUM_VisualStyles.Enhanced:
                    this.PaintArrow_Enhanced(e);
                    break;
            }

            // Paint custom text
            this.PaintCustomText(e);
        }

        /// <summary>
        /// A fresh hover starts with no pending skip and no dropped menu, so the first arrow press
        /// after entering opens the menu.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            // Original proc
            base.OnMouseEnter(e);

            // Prepare auto open
            this._bSkipNextOpen = false;
            this._bMenuDropped = false;

            this.MouseInControl();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Read by PaintButtonArrow_Normal, which draws the strip Pressed while this flag and
            // the arrow hover flag are both set.
            this._bMouseDown = true;

            // The hit test is repeated at the moment of the press, so the arrow decision uses the
            // current pointer position rather than the last move.
            this.MouseInControl();

            // A press on the arrow first runs DoMouseDown, which sizes the menu or raises
            // _ClickArrow, then opens or toggles the dropdown. A press elsewhere clears
            // _bMenuDropped, so the next arrow press opens instead of closing.
            if (this._bMouseInArrow)
            {
                this.DoMouseDown();
                switch (this._my_DropDowOpenAction)
                {
                    case ENUM_DropDownOpenAction.Menu:

                        // Toggle: if this control still has the menu dropped, a second arrow press
                        // closes it. If an outside click already closed it, _bSkipNextOpen stops
                        // the reopen.
                        if (this._my_DropDowOpenMenu != null)
                        {
                            if (this._bMenuDropped == false)
                                this.ShowDropdownMenu();

                            else
                                this.CloseDropdownMenu();
                        }
                        break;

                    case ENUM_DropDownOpenAction.Form:

                        if (this._my_DropDowOpenForm != null)
                            this.ShowDropdownForm();

                        break;
                }
            }

            // No menu to drop
            else this._bMenuDropped = false;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The hit test runs before base so the flags are current for anything base triggers.
            // The press flag is cleared afterwards.
            this.MouseInControl();

            // Original proc
            base.OnMouseUp(e);

            this._bMouseDown = false;
        }

        protected override void OnClick(EventArgs e)
        {
            this.MouseInControl();

            // Click is raised only in split mode and only when the release is outside the arrow.
            // In non-split mode, and for arrow clicks, base.OnClick is never called.
            if (this._my_SplitButton == true)
            {
                if (this._bMouseInArrow == false)
                {
                    this._bMenuDropped = false;
                    // A main-face click ends any earlier SwitchOnly state. When an item has been
                    // switched in, its PerformClick runs in place of the button's own Click event.
                    this._my_SwitchAbort = false;

                    // Switch text in MenuStrip mode
                    if (this._my_SwitchMenu != ENUM_SwitchMenu.None && this._MenuItemSwitched != null)
                    {
                        // Perform default action
                        if (this._MenuItemSwitched == null)
                            base.OnClick(e);

                        // Perform the switched item action
                        else this._MenuItemSwitched.PerformClick();
                    }

                    // Do not switch text
                    else base.OnClick(e);

                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Original proc
            base.OnMouseMove(e);

            // Keeps the hover flags current while moving, repainting only when the pointer crosses
            // into or out of the arrow.
            this.MouseInControl();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Original proc
            base.OnMouseLeave(e);

            // The pointer is outside at this point, so the arrow flag is cleared and the arrow
            // highlight is removed.
            this.MouseInControl();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Original proc
            base.OnGotFocus(e);

            // Only the Normal style reads this flag, to draw the arrow strip in its Default
            // (focused) state.
            this._bFocusOnButton = true;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Original proc
            base.OnLostFocus(e);

            this._bFocusOnButton = false;
        }

        /// <summary>
        /// The images are rebuilt before base runs, so the repaint shows the LightGray arrow when
        /// disabled and the ForeColor arrow when enabled.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Changing image state
            this.InitDropDownImages();

            // Original proc
            base.OnEnabledChanged(e);
        }

        #endregion

        #region PRIVATE HANDLERS

        /// <summary>
        /// Returns the style actually drawn: the chosen _VisualStyle in split mode, and None
        /// otherwise. This also keeps the Enhanced child hidden for a non-split button.
        /// </summary>
        private ENUM_VisualStyles GetVisualStyle()
        {
            ENUM_VisualStyles visualStyle = this._my_VisualStyle;

            if (this._my_SplitButton == false)
                visualStyle = ENUM_VisualStyles.None;

            return visualStyle;
        }

        /// <summary>
        /// _bMouseInButton is refreshed on every call. _bMouseInArrow triggers Invalidate only when
        /// it changes, so moving inside one zone causes no extra repaints.
        /// </summary>
        private void MouseInControl()
        {
            // Check mouse in button or arrow
            this._bMouseInButton = this.MouseInButton();

            if (this.MouseInArrow() == true)
            {
                if (this._bMouseInArrow == false)
                {
                    this._bMouseInArrow = true;
                    this.Invalidate();
                }
            }

            else if (this._bMouseInArrow == true)
            {
                this._bMouseInArrow = false;
                this.Invalidate();
            }
        }

        /// <summary>
        /// In non-split mode the arrow zone is the whole control, so every press counts as an arrow
        /// press.
        /// </summary>
        private bool MouseInArrow()
        {
            if (this._my_SplitButton == true)
                return this.PointInArrow(this.PointToClient(Control.MousePosition));

            else return this.PointInButton(this.PointToClient(Control.MousePosition));
        }

        private bool PointInArrow(Point pt)
        {
            return this.GetImageRectArrow().Contains(pt);
        }

        /// <summary>
        /// Example: Width 100 and strip 30 give (71, 0, 29, Height). The result is empty when no
        /// arrow image exists.
        /// </summary>
        Rectangle GetImageRectArrow()
        {
            if (this._ImageDropDown != null)
            {
                int xx = this.Width - this._my_ArrowButtonWidth + 1;
                int yy = 0;
                int ww = this.Width - xx;
                int hh = this.Height;

                return new Rectangle(xx, yy, ww, hh);
            }

            else return System.Drawing.Rectangle.Empty;
        }

        private bool MouseInButton()
        {
            return this.PointInButton(this.PointToClient(Control.MousePosition));
        }

        private bool PointInButton(Point pt)
        {
            return this.GetImageRectButton().Contains(pt);
        }

        /// <summary>
        /// The full client area from (0,0) at Width by Height. Because it also covers the arrow
        /// strip, _bMouseInButton is true over the arrow as well.
        /// </summary>
        Rectangle GetImageRectButton()
        {
            int xx = 0;
            int yy = 0;
            int ww = this.Width;
            int hh = this.Height;

            return new Rectangle(xx, yy, ww, hh);
        }

        /// <summary>
        /// The None style draws only a vertical separator at the strip's left edge, 5 pixels in
        /// from the top and bottom, and draws nothing more when not split.
        /// </summary>
        private void PaintButtonArrow_None(PaintEventArgs e)
        {
            int width = this.Width - _my_ArrowButtonWidth;

            if (this.Enabled == true)
            {
                // Colors by state: DarkGray when enabled and not hovered. When hovered, a darker
                // line plus a ButtonFace line one pixel to its right. LightGray when disabled.
                if (this._my_SplitButton == true)
                {
                    if (this._bMouseInArrow == false)
                        e.Graphics.DrawLine
                        (
                            new Pen(Color.DarkGray),
                            new System.Drawing.Point(width, 5),
                            new System.Drawing.Point(width, this.Height - 5)
                        );

                    else
                    {
                        e.Graphics.DrawLine
                        (
                            new Pen(Color.FromArgb(64, 64, 64)),
                            new System.Drawing.Point(width, 5),
                            new System.Drawing.Point(width, this.Height - 5)
                        );

                        e.Graphics.DrawLine
                        (
                            SystemPens.ButtonFace,
                            new System.Drawing.Point(1 + width, 5),
                            new System.Drawing.Point(1 + width, this.Height - 5)
                        );
                    }
                }
            }

            else if (this._my_SplitButton == true)
                e.Graphics.DrawLine
                (
                    new Pen(Color.LightGray),
                    new System.Drawing.Point(width, 5),
                    new System.Drawing.Point(width, this.Height - 5)
                );
        }

        /// <summary>
        /// The Normal style draws the strip as a separate push button whose state is chosen in this
        /// order: Pressed, Hot, Default when focused, then Normal.
        /// </summary>
        private void PaintButtonArrow_Normal(PaintEventArgs e)
        {
            // Calculate new button
            int width = this.Width - _my_ArrowButtonWidth;
            // Example: Width 100 and strip 30 give rectButton (70, 0, 30, Height).
            Rectangle rectButton = new Rectangle(width, 0, this.Width - width, this.Height);

            if (this._bMouseInArrow == true)
            {
                if (this._bMouseDown == true)
                    System.Windows.Forms.ButtonRenderer.DrawButton(e.Graphics, rectButton, System.Windows.Forms.VisualStyles.PushButtonState.Pressed);

                else System.Windows.Forms.ButtonRenderer.DrawButton(e.Graphics, rectButton, System.Windows.Forms.VisualStyles.PushButtonState.Hot);
            }

            else if (this._bFocusOnButton == true)
                System.Windows.Forms.ButtonRenderer.DrawButton(e.Graphics, rectButton, System.Windows.Forms.VisualStyles.PushButtonState.Default);

            else
                System.Windows.Forms.ButtonRenderer.DrawButton(e.Graphics, rectButton, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
        }

        private void PaintButtonArrow_Enhanced(PaintEventArgs e)
        {
            // WARNING : Do not paint the second button 
            // because it is done with xCustomButtonFocus control.
        }

        /// <summary>
        /// Draws the arrow bitmap directly onto the face. It first computes X so that the bitmap is
        /// centered in the strip, and that X is replaced by _ArrowAlign only when the control is
        /// not split.
        /// </summary>
        private void PaintArrow_Normal(PaintEventArgs e)
        {
            if (this._my_ShowArrow == false)
                return;

            int originBitmap = this.Width - this._ArrowButtonWidth;

            // Example: Width 100, strip 30 and a 9-pixel bitmap give 70 + (100 - 70 - 9) / 2 = 80.
            this._iImageDropDown_X = originBitmap + (this.ClientRectangle.Width - originBitmap - this._ImageDropDown.Width) / 2;

            if (this._my_SplitButton == false)
            {
                switch (this._my_ArrowAlign)
                {
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.TopCenter:
                        // Non-split example with Width 100 and a 9-pixel bitmap: Center gives 45,
                        // Left gives 7 plus the border width, and Right gives 100 - 16 minus the
                        // border width.
                        this._iImageDropDown_X = (this.Width - this._ImageDropDown.Width) / 2;
                        break;

                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.TopLeft:
                        this._iImageDropDown_X = (int)(0.8 * this._ImageDropDown.Width) + SystemInformation.BorderSize.Width;
                        break;

                    case ContentAlignment.BottomRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.TopRight:
                        this._iImageDropDown_X = this.Width - (int)(1.8 * this._ImageDropDown.Width) - SystemInformation.BorderSize.Width;
                        break;
                }
            }

            // With _iDrawMargin 5 and Height 23: Top gives 10, Middle gives (23 - 5) / 2 = 9, and
            // Bottom gives 23 - 10 = 13. The Y value does not depend on the bitmap height.
            switch (this._my_ArrowAlign)
            {
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomRight:
                    this._iImageDropDown_Y = this.Height - 2 * _iDrawMargin;
                    break;

                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleRight:
                    this._iImageDropDown_Y = (this.Height - _iDrawMargin) / 2;
                    break;

                case ContentAlignment.TopCenter:
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopRight:
                    this._iImageDropDown_Y = 2 * _iDrawMargin;
                    break;

            }
            e.Graphics.DrawImage(this._ImageDropDown, this._iImageDropDown_X, this._iImageDropDown_Y);
        }

        /// <summary>
        /// Nothing is drawn here. The current bitmap is assigned to the child button, centered, so
        /// it follows enable-state changes on the next paint.
        /// </summary>
        private void PaintArrow_Enhanced(PaintEventArgs e)
        {
            if (this._my_ShowArrow == false)
                return;

            this._customButtonArrow.ImageAlign = ContentAlignment.MiddleCenter;
            this._customButtonArrow.Image = this._ImageDropDown;
        }

        /// <summary>
        /// Draws _Text at an anchor point chosen by _TextAlign. StringFormat places the text's
        /// matching corner or edge on that point, and the full control width is used, including the
        /// arrow strip.
        /// </summary>
        private void PaintCustomText(PaintEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this._my_Text))
                return;

            Graphics gr = e.Graphics;

            if (this._my_TextFont == null)
                this._my_TextFont = this.Font;

            if (this._my_TextColor.IsEmpty == true)
                this._my_TextColor = this.ForeColor;

            int yy = 0;
            int xx = 0;

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;

            // Example with size 100 x 23 and padding 4: BottomRight anchors at (96, 19) with
            // Far/Far, so the text's bottom-right corner lands there. MiddleCenter anchors at (50,
            // 11) with Center/Center.
            switch (this._my_TextAlign)
            {
                case ContentAlignment.BottomCenter:
                    yy = this.Height - this._my_TextPadding;
                    xx = this.Width / 2;
                    stringFormat.LineAlignment = StringAlignment.Far;
                    stringFormat.Alignment = StringAlignment.Center;
                    break;

                case ContentAlignment.BottomLeft:
                    yy = this.Height - this._my_TextPadding;
                    xx = this._my_TextPadding;
                    stringFormat.LineAlignment = StringAlignment.Far;
                    stringFormat.Alignment = StringAlignment.Near;
                    break;

                case ContentAlignment.BottomRight:
                    yy = this.Height - this._my_TextPadding;
                    xx = this.Width - this._my_TextPadding;
                    stringFormat.LineAlignment = StringAlignment.Far;
                    stringFormat.Alignment = StringAlignment.Far;
                    break;

                case ContentAlignment.MiddleCenter:
                    yy = this.Height / 2;
                    xx = this.Width / 2;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Center;
                    break;

                case ContentAlignment.MiddleLeft:
                    yy = this.Height / 2;
                    xx = this._my_TextPadding;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Near;
                    break;

                case ContentAlignment.MiddleRight:
                    yy = this.Height / 2;
                    xx = this.Width - this._my_TextPadding;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Far;
                    break;

                case ContentAlignment.TopCenter:
                    yy = this._my_TextPadding;
                    xx = this.Width / 2;
                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.Alignment = StringAlignment.Center;
                    break;

                case ContentAlignment.TopLeft:
                    yy = this._my_TextPadding;
                    xx = this._my_TextPadding;
                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.Alignment = StringAlignment.Near;
                    break;

                case ContentAlignment.TopRight:
                    yy = this._my_TextPadding;
                    xx = this.Width - this._my_TextPadding;
                    stringFormat.LineAlignment = StringAlignment.Near;
                    stringFormat.Alignment = StringAlignment.Far;
                    break;
            }

            using (Brush brush = new SolidBrush(this._my_TextColor))
            {
                gr.DrawString(this._my_Text, this._my_TextFont, brush, xx, yy, stringFormat);
            }
        }

        /// <summary>
        /// Places the child arrow button over the strip. It does nothing before OnCreateControl or
        /// in non-split mode.
        /// </summary>
        private void UpdateDropDownZone()
        {
            int xx = 0;

            if (this._my_SplitButton == true)
                xx = this.Width - this._my_ArrowButtonWidth;

            if (this._customButtonArrow != null && this._my_SplitButton == true)
            {
                this._customButtonArrow.Width = this._my_ArrowButtonWidth;
                this._customButtonArrow.Left = xx;
            }
        }

        /// <summary>
        /// Both color variants are rebuilt on every call, so a changed ForeColor or _ArrowSize
        /// takes effect. The Enabled state picks which variant becomes current, and
        /// SetDropDownImage then repaints.
        /// </summary>
        private void InitDropDownImages()
        {
            this._ImageDropDown_Normal = this.InitDropDownArrow(this.ForeColor, "normal");
            this._ImageDropDown_Disable = this.InitDropDownArrow(Color.LightGray, "disable");

            if (this.Enabled == true)
                this.SetDropDownImage(this._ImageDropDown_Normal);

            else
                this.SetDropDownImage(this._ImageDropDown_Disable);
        }

        /// <summary>
        /// Draws a filled downward triangle in a bitmap sized from _ArrowSize, and tags the bitmap
        /// with sTag.
        /// </summary>
        private Image InitDropDownArrow(Color color, string sTag = "")
        {
            Bitmap bitmap = null;
            int iTail = this._my_ArrowSize;

            try
            {
                if (iTail < 3)
                    iTail = 3;

                // Forcing an odd width lets the apex fall on a pixel column. Example: 10 becomes
                // 9, giving a 9 x 5 bitmap with the polygon (0,0), (9,0), (4,5).
                if (iTail % 2 == 0)
                    iTail--;

                int iWidth = iTail;
                int iHeight = (iTail / 2) + 1;

                using (Pen pen = new Pen(color, 1.0F))
                {
                    bitmap = new Bitmap(iWidth, iHeight);

                    using (Graphics gb = Graphics.FromImage(bitmap))
                    {
                        gb.CompositingQuality = CompositingQuality.HighQuality;

                        Point[] points = { new Point(0, 0), new Point(iWidth, 0), new Point(iWidth / 2, iHeight) };
                        gb.FillPolygon(new SolidBrush(color), points);
                    }
                }
            }

            catch (Exception) { bitmap = null; }

            // Set tag to option
            bitmap.Tag = sTag;

            return bitmap;
        }

        /// <summary>
        /// Setting _ImageDropDown to null also turns off arrow hit testing, because
        /// GetImageRectArrow then returns an empty rectangle.
        /// </summary>
        private void SetDropDownImage(Image image)
        {
            this._ImageDropDown = null;

            if (image != null)
                this._ImageDropDown = image;

            this.Invalidate();
        }

        /// <summary>
        /// Positions the form just below the button in screen coordinates, then shows it modally
        /// between the Opening and Closing events.
        /// </summary>
        private void ShowDropdownForm()
        {
            // Paint out location directly under the label
            Point pointButton = this.Location;
            // Location is in the parent's coordinates, so the parent converts it to screen
            // coordinates. The control therefore needs a parent when this runs.
            Point pointControl = this.Parent.PointToScreen(pointButton);

            // The form position returned is the parent control referential
            this._my_DropDowOpenForm.StartPosition = FormStartPosition.Manual;
            this._my_DropDowOpenForm.Left = pointControl.X;
            this._my_DropDowOpenForm.Top = pointControl.Y + this.Height;

            HorizontalAlignment hAlign = this._my_OpenAlign;

            if (this._my_ExpandWidth == true)
                hAlign = HorizontalAlignment.Center;

            // Example with form 200 wide and button 100 wide at screen X 500: Center gives 450,
            // and with a 150-wide magnet it gives 375. Left gives 500, or 351 with the magnet.
            switch (hAlign)
            {
                case HorizontalAlignment.Center:

                    if (this._my_MagnetAlign == true && this._my_MagnetControl != null)
                        this._my_DropDowOpenForm.Left = pointControl.X - ((this._my_DropDowOpenForm.Width - this.Width) / 2) - this._my_MagnetControl.Width / 2;

                    else this._my_DropDowOpenForm.Left = pointControl.X - ((this._my_DropDowOpenForm.Width - this.Width) / 2);
                    break;

                case HorizontalAlignment.Left:

                    if (this._my_MagnetAlign == true && this._my_MagnetControl != null)
                        this._my_DropDowOpenForm.Left = pointControl.X - this._my_MagnetControl.Width + 1;

                    else this._my_DropDowOpenForm.Left = pointControl.X;
                    break;

                case HorizontalAlignment.Right:
                    // Right aligns the right edges: a 200-wide form under a 100-wide button at X
                    // 500 gets Left 400.
                    this._my_DropDowOpenForm.Left = pointControl.X - this._my_DropDowOpenForm.Width + this.Width;
                    break;
            }

            this.OnDropDownFormOpening(this, new EventArgs());

            PropertyDropDownFormEventArgs eventArgs = new PropertyDropDownFormEventArgs();
            // ShowDialog blocks until the form closes, so the Closing event runs only after the
            // user dismisses it.
            eventArgs.DialogResult = this._my_DropDowOpenForm.ShowDialog();

            this.OnDropDownFormClosing(this, eventArgs);
        }

        private void DoMouseDown()
        {
            // The menu's original height and width are captured once, at the first arrow press,
            // with -1 meaning not yet captured. Auto-height mode and ExpandWidth later restore or
            // compare against these values. Nothing happens while the control is disabled.
            if (this.Enabled == true)
            {
                // Has dropbown menu
                if
                (
                    this._my_DropDowOpenAction == ENUM_DropDownOpenAction.Menu &&
                    this._my_DropDowOpenMenu != null
                )
                {
                    // Save height
                    if (this._DropDownSaveMenuHeight == -1)
                        this._DropDownSaveMenuHeight = this._my_DropDowOpenMenu.Height;

                    // Save width
                    if (this._DropDownSaveMenuWidth == -1)
                        this._DropDownSaveMenuWidth = this._my_DropDowOpenMenu.Width;

                    // Adjust height
                    if (this._my_MenuHeight > 0)
                    {
                        // A fixed height needs AutoSize off, or the menu would size itself back to
                        // its content.
                        this._my_DropDowOpenMenu.AutoSize = false;
                        this._my_DropDowOpenMenu.Height = this._my_MenuHeight;
                    }

                    // Auto height
                    else
                    {
                        // Auto mode switches AutoSize back on and restores the height captured at
                        // the first press.
                        this._my_DropDowOpenMenu.AutoSize = true;
                        this._my_DropDowOpenMenu.Height = this._DropDownSaveMenuHeight;
                    }
                    // Width adjustment runs last, because it can turn AutoSize off again and reset
                    // the height.
                    this.DropDownExpandWidth();
                }

                else if
                (
                    this._my_DropDowOpenAction == ENUM_DropDownOpenAction.Form &&
                    this._my_DropDowOpenForm != null
                )
                { /* DropDownForm in use */ }

                else
                {
                    // Send Event
                    this.OnClickArrow(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Opens the menu below the button at a point chosen by the alignment. The point is
        /// relative to the control passed to OpenDropdownMenu, which is the magnet control when
        /// aligning on it.
        /// </summary>
        private void ShowDropdownMenu()
        {
            // Close this open
            if (this._bSkipNextOpen == true)
            {
                this._bSkipNextOpen = false;
                return;
            }

            // Let windows close the dropdown
            if (this._my_DropDowOpenMenu == null || this._my_DropDowOpenMenu.Items.Count <= 0)
                return;

            // Handlers are attached on every open and removed in DropDownMenuStrip_Closing, so
            // each open adds one pair and each close removes it.
            this._my_DropDowOpenMenu.Closing += new ToolStripDropDownClosingEventHandler(this.DropDownMenuStrip_Closing);
            this._my_DropDowOpenMenu.ItemClicked += new ToolStripItemClickedEventHandler(DropDownMenuStrip_ItemClicked);

            HorizontalAlignment hAlign = this._my_OpenAlign;

            if (this._my_ExpandWidth == true)
                hAlign = HorizontalAlignment.Center;

            switch (hAlign)
            {
                case HorizontalAlignment.Center:

                    // Example: a magnet 150 wide, button 30 wide and menu 120 wide give X = (150 +
                    // 30 - 120) / 2 = 30 from the magnet's left edge. Without the magnet, a
                    // 100-wide button gives (100 - 120) / 2 = -10.
                    if (this._my_MagnetAlign == true && this._my_MagnetControl != null)
                        this.OpenDropdownMenu
                        (
                            this._my_MagnetControl,
                            new Point((this._my_MagnetControl.Width + this.Width - this._my_DropDowOpenMenu.Width) / 2, this.Height)
                        );

                    else this.OpenDropdownMenu
                    (
                        this,
                        new Point((this.Width - this._my_DropDowOpenMenu.Width) / 2, this.Height)
                    );
                    break;

                case HorizontalAlignment.Left:

                    if (this._my_MagnetAlign == true && this._my_MagnetControl != null)
                        this.OpenDropdownMenu
                        (
                            this._my_MagnetControl,
                            new Point(0, this.Height)
                        );

                    else this.OpenDropdownMenu
                    (
                        this,
                        new Point(0, this.Height)
                    );
                    break;

                case HorizontalAlignment.Right:

                    // Right alignment always uses this control. A 150-wide menu under a 100-wide
                    // button starts at X -50, so the right edges line up.
                    this.OpenDropdownMenu
                    (
                        this,
                        new Point(this.Width - this._my_DropDowOpenMenu.Width, this.Height)
                    );
                    break;
            }
        }

        /// <summary>
        /// Exceptions from Show are swallowed, and the dropped flag is set and SwitchAbort cleared
        /// even if Show fails.
        /// </summary>
        private void OpenDropdownMenu(System.Windows.Forms.Control control, System.Drawing.Point point)
        {
            try { this._my_DropDowOpenMenu.Show(control, point); }
            catch (Exception) { }

            this._bMenuDropped = true;
            this._my_SwitchAbort = false;
        }

        /// <summary>
        /// Closing the menu raises its Closing event, where the handlers are detached and
        /// _bMenuDropped is cleared.
        /// </summary>
        private void CloseDropdownMenu()
        {
            if (this._my_DropDowOpenMenu != null)
                this._my_DropDowOpenMenu.Close();
        }

        /// <summary>
        /// Runs for any close reason. It detaches the handlers attached in ShowDropdownMenu and
        /// clears the dropped flag.
        /// </summary>
        private void DropDownMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Detach event
            try
            {
                this._my_DropDowOpenMenu.Closing -= new ToolStripDropDownClosingEventHandler(this.DropDownMenuStrip_Closing);
                this._my_DropDowOpenMenu.ItemClicked -= new ToolStripItemClickedEventHandler(DropDownMenuStrip_ItemClicked);
            }

            catch (Exception) { }

            // Update state
            this._bMenuDropped = false;

            // Skip this open
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
                this._bSkipNextOpen = this._bMouseInArrow;
        }

        /// <summary>
        /// Returns the height of the tallest item, or -1 when no menu is set or it has no items.
        /// </summary>
        private int GetDropDownMenuItemHeight()
        {
            int iHeight = -1;

            if (this._my_DropDowOpenMenu != null)
            {
                for (int i = 0; i < this._my_DropDowOpenMenu.Items.Count; i++)
                {
                    if (this._my_DropDowOpenMenu.Items[i].Height > iHeight)
                        iHeight = this._my_DropDowOpenMenu.Items[i].Height;
                }
            }

            return iHeight;
        }

        /// <summary>
        /// With ExpandWidth on, fixes the menu width and stretches every item to it, aligning item
        /// text with _OpenAlign. With it off, items go back to auto size and left-aligned text.
        /// </summary>
        private void DropDownExpandWidth()
        {
            if (this._my_DropDowOpenMenu != null)
            {
                if (this._my_ExpandWidth == true)
                {
                    this._my_DropDowOpenMenu.AutoSize = false;

                    // Save original height
                    if (this._my_MenuHeight <= 0)
                        this._my_DropDowOpenMenu.Height = this._DropDownSaveMenuHeight;

                    // Adjust width of the menu
                    int width = 0;

                    if (this._my_MagnetAlign == true && this._my_MagnetControl != null)
                        width = this._my_MagnetControl.Width + this.Width;

                    else width = this.Width;

                    // The menu is never made narrower than its width at the first press. Example:
                    // magnet 150 plus button 30 gives 180, which becomes 178 after the 2-pixel
                    // reduction. With a saved width of 200 it becomes 198.
                    if (width < this._DropDownSaveMenuWidth)
                        width = this._DropDownSaveMenuWidth;

                    // Adjust width
                    width -= 2;

                    this._my_DropDowOpenMenu.Width = width;

                    // Adjust width of the children
                    for (int i = 0; i < this._my_DropDowOpenMenu.Items.Count; i++)
                    {
                        this._my_DropDowOpenMenu.Items[i].AutoSize = false;
                        // Item AutoSize is turned off first, because otherwise each item would
                        // size back to its own text.
                        this._my_DropDowOpenMenu.Items[i].Width = this._my_DropDowOpenMenu.Width;

                        switch (this._my_OpenAlign)
                        {
                            case HorizontalAlignment.Center:
                                this._my_DropDowOpenMenu.Items[i].TextAlign = ContentAlignment.MiddleCenter;
                                break;

                            case HorizontalAlignment.Left:
                                this._my_DropDowOpenMenu.Items[i].TextAlign = ContentAlignment.MiddleLeft;
                                break;

                            case HorizontalAlignment.Right:
                                this._my_DropDowOpenMenu.Items[i].TextAlign = ContentAlignment.MiddleRight;
                                break;
                        }
                    }
                }

                else
                {
                    // Update menu
                    if (this._my_MenuHeight <= 0)
                        this._my_DropDowOpenMenu.AutoSize = true;

                    else this._my_DropDowOpenMenu.AutoSize = false;

                    // Update children
                    for (int i = 0; i < this._my_DropDowOpenMenu.Items.Count; i++)
                    {
                        // Undoes the stretching from the ExpandWidth branch, so switching the
                        // option off restores natural item widths.
                        this._my_DropDowOpenMenu.Items[i].AutoSize = true;
                        this._my_DropDowOpenMenu.Items[i].TextAlign = ContentAlignment.MiddleLeft;
                    }
                }
            }
        }

        /// <summary>
        /// Records the clicked item. In switch mode on a split button it also stores the item as
        /// the replacement click target and copies its text to the button.
        /// </summary>
        private void DropDownMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Remember this item
            this._my_ItemClicked = e.ClickedItem;

            // Change button text with item in MenuStrip mode
            if (this._my_SwitchMenu != ENUM_SwitchMenu.None && this._my_SplitButton == true)
            {
                // SwitchMenu feature
                this._MenuItemSwitched = this._my_ItemClicked;
                // This sets the inherited Text property, not _Text, so custom text drawn by
                // PaintCustomText stays as it was.
                this.Text = this._my_ItemClicked.Text;
                this._my_SwitchAbort = (this._my_SwitchMenu == ENUM_SwitchMenu.SwitchOnly);
            }

            else this._MenuItemSwitched = null;
        }

        /// <summary>
        /// Handles presses on the Enhanced child. Unlike OnMouseDown it does not toggle, so a press
        /// closing an open menu relies on _bSkipNextOpen to avoid reopening it.
        /// </summary>
        void buttonDropDown_MouseDown(object sender, MouseEventArgs e)
        {
            this.DoMouseDown();
            switch (this._my_DropDowOpenAction)
            {
                case ENUM_DropDownOpenAction.Menu:

                    if (this._my_DropDowOpenMenu != null)
                        this.ShowDropdownMenu();

                    break;

                case ENUM_DropDownOpenAction.Form:

                    if (this._my_DropDowOpenForm != null)
                        this.ShowDropdownForm();

                    break;
            }
        }

        #endregion

        #region PUBLIC TYPES DEFINITION

        /// <summary>
        /// None draws only a separator line, Normal draws the strip with ButtonRenderer, and
        /// Enhanced uses the child button.
        /// </summary>
        public enum ENUM_VisualStyles
        {
            None = 0,
            Normal,
            Enhanced
        }

        /// <summary>
        /// Chooses what an arrow press opens; see DoMouseDown for the fallback to _ClickArrow.
        /// </summary>
        public enum ENUM_DropDownOpenAction
        {
            Menu = 0,
            Form
        }

        /// <summary>
        /// RunAndSwitch and SwitchOnly both copy the item text and reroute later clicks. Only
        /// SwitchOnly sets _SwitchAbort.
        /// </summary>
        public enum ENUM_SwitchMenu
        {
            None = 0,
            RunAndSwitch,
            SwitchOnly
        }

        #endregion

        #region PRIVATE FIELDS

        static int _iBorderSize = SystemInformation.Border3DSize.Width;
        /// <summary>
        /// Margin used by PaintArrow_Normal for the arrow's vertical position.
        /// </summary>
        const int _iDrawMargin = 5;
        /// <summary>
        /// Lower bound for _ArrowSize, enforced by its setter.
        /// </summary>
        const int _iArrowSizeMin = 7;

        /// <summary>
        /// A value of -1 means not yet measured. DoMouseDown fills each field at the first arrow
        /// press with a menu, and nothing in this class resets them.
        /// </summary>
        private int _DropDownSaveMenuHeight = -1;
        private int _DropDownSaveMenuWidth = -1;

        #endregion
    }
}
