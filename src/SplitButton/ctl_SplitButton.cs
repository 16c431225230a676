/*
 * A WinForms button split into a main click area and a right-hand dropdown strip; pressing the
 * strip or the Down key opens a ContextMenuStrip, a modal Form placed under the control, or raises
 * _ClickArrow. Every mouse event refreshes the flags that say whether the pointer is over the
 * strip, and those flags drive both painting and whether OnClick lets a click through. Drawing of
 * the strip depends on the visual style: a separator line, a ButtonRenderer push button, or a
 * child ctl_CustomButtonFocus docked right that shows the arrow image. Arrow bitmaps are drawn in
 * code from _ArrowSize and rebuilt when the size or enabled state changes. With _SwitchMenu on, a
 * clicked menu item's text becomes the button text and later clicks replay that item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Telmetec.SplitButton
{
  [ToolboxBitmap(typeof(Button))]
  public class ctl_SplitButton : ctl_CustomButtonFocus
  {
    #region INNER TYPES
    /// <summary>
    /// None draws only a separator line before the strip, Normal draws the strip with
    /// ButtonRenderer, and Enhanced shows the child arrow button; GetVisualStyle forces None
    /// whenever _SplitButton is false.
    /// </summary>
    public enum ENUM_VisualStyles
    {
      None = 0,
      Normal,
      Enhanced
    }
    /// <summary>
    /// Menu opens _DropDowOpenMenu and Form opens _DropDowOpenForm; when the chosen target is null,
    /// DoMouseDown raises _ClickArrow instead.
    /// </summary>
    public enum ENUM_DropDownOpenAction
    {
      Menu = 0,
      Form
    }
    public delegate void DropDownClickArrowHandler(object sender
                                                    , EventArgs e);
    #endregion INNER TYPES

    #region Attributes_PROPERTY
    /// <summary>
    /// Maintained by OnGotFocus and OnLostFocus; in Normal style it picks the Default rather than
    /// Normal push-button state for the strip when the mouse is not over it.
    /// </summary>
    private bool                         _bFocusOnButton;

    /// <summary>
    /// Pixels left free above and below the separator lines drawn in None style.
    /// </summary>
    private const int                    cDrawMargin             = 5;
    /// <summary>
    /// Floor applied by the _ArrowSize setter.
    /// </summary>
    private const int                    cMinArrowSize           = 7;

    /// <summary>
    /// Created in OnCreateControl, so it stays null until then; OnPaint dereferences it, so
    /// painting needs OnCreateControl to have run first.
    /// </summary>
    private ctl_CustomButtonFocus        _customButtonArrow;

    private ENUM_VisualStyles            _my_VisualStyle;

    private bool                         _my_SplitButton = true;

    /// <summary>
    /// When set, OnPaint moves and resizes this control so it sits against the right edge of that
    /// control.
    /// </summary>
    private Control                      _my_MagnetControl;
    private bool                         _my_MagnetAlign;
    /// <summary>
    /// Pixels the button extends above and below the magnet control; with 2 it starts 2 pixels
    /// higher and is 4 pixels taller.
    /// </summary>
    private int                          _my_MagnetAjustPixel;

    /// <summary>
    /// Recomputed by PaintArrow_Normal on each paint and only read there.
    /// </summary>
    private int                          _iImageDropDown_X;
    private int                          _iImageDropDown_Y;

    private int                          _my_ArrowSize = 9;
    private int                          _my_ArrowButtonWidth = 20;
    private ContentAlignment             _my_ArrowAlign = ContentAlignment.MiddleCenter;
    private bool                         _my_ShowArrow = true;
    /// <summary>
    /// The bitmap actually drawn, set through SetDropDownImage to either the normal or disabled
    /// arrow; GetImageRectArrow treats null as having no arrow zone at all.
    /// </summary>
    private Image                        _ImageDropDown;
    private Image                        _ImageDropDown_Normal;
    private Image                        _ImageDropDown_Disable;

    /// <summary>
    /// Kept current by MouseInControl; a change of this flag triggers a repaint so the strip can
    /// show its hover look.
    /// </summary>
    private bool                         _bMouseInArrow;
    private bool                         _bMouseInButton;
    private bool                         _bMouseDown;
    private ENUM_DropDownOpenAction      _my_DropDowOpenAction;
    private Form                         _my_DropDowOpenForm;
    private ContextMenuStrip             _my_DropDowOpenMenu;
    /// <summary>
    /// Set when the menu closes because the user clicked outside it while over the arrow, so the
    /// same mouse-down does not immediately reopen it; ShowDropdownMenu consumes it once.
    /// </summary>
    private bool                         _bSkipNextOpen;
    /// <summary>
    /// Lets OnMouseDown toggle: a press on the arrow opens the menu when false and closes it when
    /// true.
    /// </summary>
    private bool                         _bMenuDropped;
    private int                          _my_MenuHeight;
    private bool                         _my_ExpandWidth;
    private HorizontalAlignment          _my_MenuAlign = HorizontalAlignment.Right;
    /// <summary>
    /// -1 means not yet captured; DoMouseDown records the menu's natural height and width once, so
    /// later AutoSize and size overrides can be undone.
    /// </summary>
    private int                          _DropDownSaveMenuHeight = -1;
    private int                          _DropDownSaveMenuWidth  = -1;
    private ToolStripItem                _my_ItemClicked;
    private bool                         _my_SwitchMenu;
    /// <summary>
    /// Item that OnClick replays instead of the normal click when _SwitchMenu and _SplitButton are
    /// both on; null otherwise.
    /// </summary>
    private ToolStripItem                _MenuItemSwitched;

    /// <summary>
    /// Static, so it is read once for all instances.
    /// </summary>
    private static int                   _iBorderSize = SystemInformation.Border3DSize.Width;

    /// <summary>
    /// Dropdown Arrow display style.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(ENUM_VisualStyles.None)]
    [Description("Indicates whether the button should be displayed with visual style.")]
    public ENUM_VisualStyles _VisualStyle
    {
      get
      {
        return _my_VisualStyle;
      }
      set
      {
        _my_VisualStyle = value;
        // Any style other than None calls Application.EnableVisualStyles; if that throws, the
        // style falls back to None before the zone is updated.
        if (_my_VisualStyle != ENUM_VisualStyles.None)
        {
          try
          {
              Application.EnableVisualStyles();
          }
          catch (Exception)
          {
            _my_VisualStyle = ENUM_VisualStyles.None;
          }
        }

        UpdateDropDownZone();
        Invalidate();
      }
    }

    /// <summary>
    /// Alignment of the arrow.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(ContentAlignment.MiddleCenter)]
    [Description("Indicates how the DropDownArrow should be aligned.")]
    public ContentAlignment _ArrowAlign
    {
      get
      {
        return _my_ArrowAlign;
      }
      set
      {
        _my_ArrowAlign = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Indicates whether the button should act as a button (true) or 
    /// as a dropdown button (false).
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(true)]
    [Description("Indicates whether the DropDownButton also acts as a normal button.")]
    public bool _SplitButton
    {
      get
      {
        return _my_SplitButton;
      }
      set
      {
        _my_SplitButton = value;
        Invalidate();
      }
    }
    /// <summary>
    /// Display or not the dropdown arrow button.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(true)]
    [Description("Indicates whether the DropDownArrow should be displayed.")]
    public bool _ShowArrow
    {
      get
      {
        return _my_ShowArrow;
      }
      set
      {
        _my_ShowArrow = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Width of the dropdown button.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(20)]
    [Description("Width of the area used for the down arrow")]
    public int _ArrowButtonWidth
    {
      get
      {
        return _my_ArrowButtonWidth;
      }
      set
      {
        _my_ArrowButtonWidth = value;
        // The strip is never narrower than the arrow; asking for 5 with an arrow of 9 gives 9.
        if (_my_ArrowButtonWidth < _my_ArrowSize)
        {
          _my_ArrowButtonWidth = _my_ArrowSize;
        }

        UpdateDropDownZone();
        Invalidate();
      }
    }

    /// <summary>
    /// Size of the arrow inside the button.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(9)]
    [Description("Size of the down arrow")]
    public int _ArrowSize
    {
      get
      {
        return _my_ArrowSize;
      }
      set
      {
        _my_ArrowSize = value;
        //
        // Ignore too small arrow.
        //
        if (_my_ArrowSize < cMinArrowSize)
        {
          _my_ArrowSize = cMinArrowSize;
        }
        //
        // If the width is less than the arrow size, override the setting.
        //
        if (_my_ArrowSize > _my_ArrowButtonWidth)
        {
          // Goes through the property rather than the field so UpdateDropDownZone and Invalidate
          // also run.
          _ArrowButtonWidth = _my_ArrowSize;
        }
        // The arrow bitmaps are sized from _my_ArrowSize, so they must be rebuilt after it
        // changes.
        InitDropDownImages();
        Invalidate();
      }
    }

    /// <summary>
    /// Action to be performed when the dropdown button is clicked.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(ENUM_DropDownOpenAction.Menu)]
    [Description("The dropdown action to be performed.")]
    public ENUM_DropDownOpenAction _DropDowOpenAction
    {
      get
      {
        return _my_DropDowOpenAction;
      }
      set
      {
        // No repaint is needed; the action is read only when the arrow is pressed.
        _my_DropDowOpenAction = value;
      }
    }
    /// <summary>
    /// Form to be opened if the DropDown Action is set to Form.
    /// </summary>
    [Category("DropDown Button")]
    [Description("The form to display when the user clicks the dropdown arrow.")]
    public Form _DropDowOpenForm
    {
      get
      {
        return _my_DropDowOpenForm;
      }
      set
      {
        _my_DropDowOpenForm = value;
      }
    }
    /// <summary>
    /// Menu to be opened if the DropDown Action is set to Menu.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(null)]
    [Description("The DropDown menu to display when the user clicks the dropdown arrow.")]
    public ContextMenuStrip _DropDowOpenMenu
    {
      get
      {
        return _my_DropDowOpenMenu;
      }
      set
      {
        _my_DropDowOpenMenu = value;
      }
    }
    /// <summary>
    /// Indicates whether the menu must be opened on align with the button or not.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(HorizontalAlignment.Right)]
    [Description("Indicates how the DropDownMenu should be horizontaly aligned.")]
    public HorizontalAlignment _MenuAlign
    {
      get
      {
        return _my_MenuAlign;
      }
      set
      {
        _my_MenuAlign = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Height of the menu (0 = AutoSize)
    /// </summary>

    [Category("DropDown Button")]
    [DefaultValue(0)]
    [Description("Specify the height of the DropDown menu (0 = AutoSize).")]
    public int _MenuHeight
    {
      get
      {
        return _my_MenuHeight;
      }
      set
      {
        // A positive height is raised to at least twice the tallest item; with a tallest item of
        // 22 and a request of 30, the stored height becomes 44. Zero or less leaves the menu
        // auto-sized in DoMouseDown.
        _my_MenuHeight = value;
        if (value > 0)
        {
          int cHeigth = GetDropDownMenuItemHeight()
                        *2;

          // With no menu or no items the helper returns -1, so the product is negative, never
          // exceeds a positive height and leaves the value unchanged.
          if (cHeigth != -1 && cHeigth > _my_MenuHeight)
          {
            _my_MenuHeight = cHeigth;
          }
        }
      }
    }

    /// <summary>
    /// Indicates whether the width of the DropDown menu is forced to fit in the width of
    /// the control.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(false)]
    [Description("Indicates whether the DropDown menu must have the same width as the button.")]
    public bool _ExpandWidth
    {
      get
      {
        return _my_ExpandWidth;
      }
      set
      {
        _my_ExpandWidth = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Returns the item clicked in the dropdown menu.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(null)]
    [Description("Returns the item clicked in the dropdown menu.")]
    public ToolStripItem _ItemClicked
    {
      // Set by DropDownMenuStrip_ItemClicked; read-only from outside.
      get
      {
        return _my_ItemClicked;
      }
    }
    /// <summary>
    /// Indicates whether the text of the button must follow the item selected in the
    /// DropDown menu.
    /// </summary>
    [Category("DropDown Button")]
    [DefaultValue(false)]
    [Description("Indicates whether the menu text should be changed, based on items from the dropdown menu.")]
    public bool _SwitchMenu
    {
      get
      {
        return _my_SwitchMenu;
      }
      set
      {
        _my_SwitchMenu = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Read by OnPaint to position this control, and by ShowDropdownMenu and DropDownExpandWidth to
    /// place and size the menu.
    /// </summary>
    [Category("DropDown Button")]
    [Description("The Control use to adjust the position of the DropDown button.")]
    [DefaultValue(null)]
    public System.Windows.Forms.Control _MagnetControl
    {
      get
      {
        return _my_MagnetControl;
      }
      set
      {
        _my_MagnetControl = value;
        Invalidate();
      }
    }
    /// <summary>
    /// Indicates whether the DropdownMenu is aligned with the MagnetControl.
    /// </summary>
    [Category("DropDown Button")]
    [Description("Indicates whether the menu should be aligned on the MagnetControl.")]
    [DefaultValue(null)]
    public bool _MagnetAlign
    {
      // Only takes effect when _MagnetControl is also set; then the menu is placed and widened
      // relative to that control.
      get
      {
        return _my_MagnetAlign;
      }
      set
      {
        _my_MagnetAlign = value;
        Invalidate();
      }
    }
    /// <summary>
    /// Pixel(s) use to adjust the size of the button.
    /// </summary>
    [Category("DropDown Button")]
    [Description("Indicates the pixel(s) used to adjust the size of the MagnetButton.")]
    [DefaultValue(0)]
    public int _MagnetAjustPixel
    {
      get
      {
        return _my_MagnetAjustPixel;
      }
      set
      {
        _my_MagnetAjustPixel = value;
        Invalidate();
      }
    }
    #endregion Attributes_PROPERTY


    #region Attributes_EVENT
    /// <summary>
    /// Raised from DoMouseDown when the arrow is pressed and the chosen action has no menu or form
    /// to open.
    /// </summary>
    public event DropDownClickArrowHandler _ClickArrow;
    #endregion EVENT

    #region CONSTRUCTOR
    public ctl_SplitButton()
      : base()
    {
    }

    #endregion CONSTRUCTOR


    #region EVENT HANDLER
    #region public override
    protected virtual void OnClickArrow(object sender
                                      , EventArgs e)
    {
      if (_ClickArrow != null)
      {
        _ClickArrow(sender
                    , e);
      }
    }
    //
    // IsInputKey
    // 
    protected override bool IsInputKey(Keys keyData)
    {
      // Marking Down as an input key makes it reach OnKeyDown instead of being used for focus
      // navigation.
      if (keyData.Equals(Keys.Down))
      {
        return true;
      }
      else
      {
        return (base.IsInputKey(keyData));
      }
    }
    //
    // OnKeyDown
    // 
    protected override void OnKeyDown(KeyEventArgs kevent)
    {
      // Down opens the menu whatever _DropDowOpenAction says and skips base handling; it bypasses
      // DoMouseDown, so the size settings applied on the last mouse open stay as they were.
      if (kevent.KeyCode.Equals(Keys.Down))
      {
        ShowDropdownMenu();
        return;
      }
      //
      // call the base member.
      //
      base.OnKeyDown(kevent);
    }
    //
    // OnKeyUp
    // 
    protected override void OnKeyUp(KeyEventArgs kevent)
    {
      //
      // call the base member.
      //
      base.OnKeyUp(kevent);
    }

    //
    // OnCreateControl
    // 
    protected override void OnCreateControl()
    {
      // UserPaint makes the control draw itself through OnPaint.
      this.SetStyle(ControlStyles.UserPaint, true);

      base.OnCreateControl();

      // Builds the arrow bitmaps before the first paint, which draws _ImageDropDown.
      InitDropDownImages();

      // The child starts hidden; OnPaint shows it only in Enhanced style. It has no focus cues
      // and, being docked right, keeps the control's full height.
      _customButtonArrow          = new ctl_CustomButtonFocus();
      _customButtonArrow._DisplayFocusCues  = false;
      _customButtonArrow.Top      = 0;
      _customButtonArrow.Height   = this.Height;
      _customButtonArrow.Visible  = false;
      _customButtonArrow.Dock     = DockStyle.Right;

      this.Controls.Add(_customButtonArrow);

      // The child takes mouse input over its area, so its presses are routed to
      // buttonDropDown_MouseDown to open the dropdown.
      _customButtonArrow.MouseDown += new System.Windows.Forms.MouseEventHandler(buttonDropDown_MouseDown);

      // Sizes the new child to the strip width now that it exists.
      UpdateDropDownZone();
    } //OnCreateControl


    //
    // OnPaint
    // 
    protected override void OnPaint(PaintEventArgs e)
    {
      //
      // Control the position of the DropDown Button based on the associated MagnetControl.
      //
      base.OnPaint(e);
      // Example: a magnet control at Top 50, Left 10, Width 100, Height 24 with an adjustment of 2
      // puts this button at Top 48, Left 110, Height 28.
      if (_my_MagnetControl != null)
      {
        this.Top    = _my_MagnetControl.Top
                      - _my_MagnetAjustPixel;
        this.Left   = _my_MagnetControl.Left
                        + _my_MagnetControl.Width;
        this.Height = _my_MagnetControl.Height
                        + 2 * _my_MagnetAjustPixel;

      }
        
      // Shown only in Enhanced style; in every other style the strip is painted directly on this
      // control.
      _customButtonArrow.Visible = GetVisualStyle() == ENUM_VisualStyles.Enhanced;
      //
      // Paint the button arrow.
      //
      switch (GetVisualStyle())
      {
        case ENUM_VisualStyles.None:
          PaintButtonArrow_None(e);
          break;
        case ENUM_VisualStyles.Normal:
          PaintButtonArrow_Normal(e);
          break;
        case ENUM_VisualStyles.Enhanced:
          PaintButtonArrow_Enhanced(e);
          break;
      }
      //
      // Paint the button arrow (black down arrow).
      //
      switch (GetVisualStyle())
      {
        case ENUM_VisualStyles.None:
        case ENUM_VisualStyles.Normal:
          PaintArrow_Normal(e);
          break;
        case ENUM_VisualStyles.Enhanced:
          PaintArrow_Enhanced(e);
          break;
      }
    }
    //
    // OnMouseEnter
    // 
    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);
      // Entering clears both toggle flags, so the first press after coming back always tries to
      // open the menu.
      _bSkipNextOpen  = false;
      _bMenuDropped   = false;
      MouseInControl();
    }
    //
    // OnMouseDown
    // 
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      _bMouseDown   = true;
      // The position is refreshed before testing _bMouseInArrow; with _SplitButton false the whole
      // control counts as the arrow, so any press goes to the dropdown.
      MouseInControl();
      if (_bMouseInArrow)
      {
        // Prepares menu size or raises _ClickArrow before the menu or form is shown.
        DoMouseDown();
        //
        // Manage the dropdown zone
        //
        switch (_my_DropDowOpenAction)
        {
          case ENUM_DropDownOpenAction.Menu:
            {
              if (_my_DropDowOpenMenu != null)
              {
                if (_bMenuDropped == false)
                {
                  ShowDropdownMenu();
                }
                else
                {
                  // A second press on the arrow while the menu is open closes it.
                  CloseDropdownMenu();
                }
              }
              break;
            }
          case ENUM_DropDownOpenAction.Form:
            {
              if (_my_DropDowOpenForm != null)
              {
                ShowDropdownForm();
              }
              break;
            }
        }
      }
      else

      {
        // A press on the main area clears the dropped flag so the next arrow press opens again.
        _bMenuDropped = false;
      }
    }
    //
    // OnMouseUp
    // 
    protected override void OnMouseUp(MouseEventArgs e)
    {
      MouseInControl();
      base.OnMouseUp(e);
      _bMouseDown   = false;
    } //OnMouseUp
    //
    // OnClick
    // 
    protected override void OnClick(EventArgs e)
    {
      MouseInControl();

      // The click is dropped when the press was on the arrow or the control is not split, so the
      // arrow never triggers the main action.
      if (_my_SplitButton == true
          && _bMouseInArrow == false)
      {
        _bMenuDropped = false;
        if (_my_SwitchMenu == true
            && _MenuItemSwitched != null)
        {
          // Replays the switched menu item in place of base.OnClick, so the base click handling is
          // skipped in this case.
          _MenuItemSwitched.PerformClick();
        }
        else
        {
          base.OnClick(e);
        }
      }
    } //OnClick
    //
    // OnMouseMove
    // 
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      MouseInControl();
    }
    //
    // OnMouseLeave
    // 
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      MouseInControl();
    }
    //
    // OnGotFocus
    //
    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      _bFocusOnButton = true;
    }
    //
    // OnLostFocus
    //
    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      _bFocusOnButton = false;
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      // Rebuilds the bitmaps so the arrow turns light gray when disabled and back to ForeColor
      // when enabled.
      InitDropDownImages();
      base.OnEnabledChanged(e);
    }

    #endregion public override

    #region private override
    private ENUM_VisualStyles GetVisualStyle()
    {
      ENUM_VisualStyles         eVisualStyle = _my_VisualStyle;
      if (_my_SplitButton == false)
      {
        eVisualStyle              = ENUM_VisualStyles.None;
      }
      return eVisualStyle;
    }
    //
    // Indicates whether the mouse is above the button or in the dropdown.
    //
    private void MouseInControl()
    {
      // Repaints only when the arrow-hover state changes, not on every mouse move.
      _bMouseInButton = MouseInButton();
      if (MouseInArrow())
      {
        if (_bMouseInArrow == false)
        {
          _bMouseInArrow = true;
          Invalidate();
        }
      }
      else
      {
        if (_bMouseInArrow == true)
        {
          _bMouseInArrow = false;
          Invalidate();
        }
      }
    }

    private bool MouseInArrow()
    {
      // In split mode only the arrow rectangle counts; otherwise the whole client area acts as the
      // dropdown zone.
      if (_my_SplitButton == true)
      {
        return PointInArrow(PointToClient(MousePosition));
      }
      else
      {
        return PointInButton(PointToClient(MousePosition));
      }
    }

    private bool PointInArrow(Point pt)
    {
      return GetImageRectArrow().Contains(pt);
    }


    private Rectangle GetImageRectArrow()
    {
      if (_ImageDropDown != null)
      {
        // Example: width 100 and strip width 20 give X 81 and width 19, over the full height. With
        // no image the rectangle is empty, so no point is ever in the arrow.
        int     cX              = Width
                                  - _my_ArrowButtonWidth
                                  + 1;
        int     cY              = 0;
        int     cWidth          = Width
                                  - cX;
        int     cHeight         = Height;

        return new Rectangle(cX
                            , cY
                            , cWidth
                            , cHeight);
      }
      else
      {
        return Rectangle.Empty;
      };
    }

    private bool MouseInButton()
    {
      return PointInButton(PointToClient(MousePosition));
    }

    private bool PointInButton(Point pt)
    {
      return GetImageRectButton().Contains(pt);
    }

    private Rectangle GetImageRectButton()
    {
      // The button rectangle is the full client area, so it overlaps the arrow rectangle.
      int cX                          = 0;
      int cY                          = 0;
      int cWidth                      = this.Width;
      int cHeight                     = this.Height;

      return new Rectangle(cX
                          , cY
                          , cWidth
                          , cHeight);
    }

    private void PaintButtonArrow_None(PaintEventArgs e)
    {
      // Draws a one-pixel separator at X = Width - strip width, inset by cDrawMargin; for a height
      // of 30 it runs from y 5 to y 25. Nothing is drawn when the control is not split.
      int iArrowX                     = this.Width
                                        - _my_ArrowButtonWidth;

      if (this.Enabled)
      {
        //
        // Display arrow button 
        // 
        if (_my_SplitButton)
        {
          if (!_bMouseInArrow)
          {
            e.Graphics.DrawLine(
                               new Pen(System.Drawing.Color.DarkGray),
                               new Point(iArrowX, cDrawMargin),
                               new Point(iArrowX, this.Height - cDrawMargin));
          }
          else
          {
            // On hover a darker line is paired with a ButtonFace line one pixel to the right for a
            // raised edge.
            e.Graphics.DrawLine(
                               new Pen(System.Drawing.Color.FromArgb(64, 64, 64)),
                               new Point(iArrowX, cDrawMargin),
                               new Point(iArrowX, this.Height - cDrawMargin));
            e.Graphics.DrawLine(SystemPens.ButtonFace,
                               new Point(iArrowX + 1, cDrawMargin),
                               new Point(iArrowX + 1, this.Height - cDrawMargin));
          }
        }
      }
      else
      {
        if (_my_SplitButton)
        {
          // Disabled split buttons get a light gray separator whatever the hover state.
          e.Graphics.DrawLine(
                             new Pen(System.Drawing.Color.LightGray),
                             new Point(iArrowX, cDrawMargin),
                             new Point(iArrowX, this.Height - cDrawMargin));
        }
      }
    }

    private void PaintButtonArrow_Normal(PaintEventArgs e)
    {
      int iArrowX                     = this.Width
                                        - _my_ArrowButtonWidth;
      // The strip is rendered as its own push button: Pressed while the mouse is held over it, Hot
      // on hover, Default when focused, Normal otherwise.
      Rectangle drawRect              =  new Rectangle(iArrowX
                                                     , 0
                                                     , this.Width - iArrowX
                                                     , this.Height);

      if (_bMouseInArrow)
      {
          if (_bMouseDown)
          {
              ButtonRenderer.DrawButton(e.Graphics, drawRect, System.Windows.Forms.VisualStyles.PushButtonState.Pressed);
          }
          else
          {
              ButtonRenderer.DrawButton(e.Graphics, drawRect, System.Windows.Forms.VisualStyles.PushButtonState.Hot);
          }
      }
      else
      {
        //
        // Control has not mouse
        //
        if (_bFocusOnButton)
        {
          ButtonRenderer.DrawButton(e.Graphics, drawRect, System.Windows.Forms.VisualStyles.PushButtonState.Default);
        }
        else
        {
            ButtonRenderer.DrawButton(e.Graphics, drawRect, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
        }
      }
    }


    /// <summary>
    /// Left empty; in Enhanced style the visible child button draws the strip.
    /// </summary>
    private void PaintButtonArrow_Enhanced(PaintEventArgs e)
    {
    }
    private void PaintArrow_Normal(PaintEventArgs e)
    {
      if (_my_ShowArrow == false)
      {
        return;
      }

      int cArrowX                       = this.Width
                                        - _ArrowButtonWidth;
      // Centers the arrow in the strip: width 100, strip 20, image 9 gives 80 + (100 - 80 - 9) / 2
      // = 85.
      _iImageDropDown_X               = cArrowX
                                        + (this.ClientRectangle.Width - cArrowX - _ImageDropDown.Width) / 2;

      //
      // Align the arrow depending on alignment mode
      //
      if (_my_SplitButton == false)
      {
        // Without split mode the arrow is placed across the whole width: centered (100 - 9) / 2 =
        // 45, left at (int)(0.8 * 9) = 7 plus the border, right at 100 - 16 minus the border.
        switch (_my_ArrowAlign)
        {
          case ContentAlignment.TopCenter:
          case ContentAlignment.MiddleCenter:
          case ContentAlignment.BottomCenter:
            {
              _iImageDropDown_X         = (this.Width - _ImageDropDown.Width) / 2;
              break;
            }
          case ContentAlignment.TopLeft:
          case ContentAlignment.MiddleLeft:
          case ContentAlignment.BottomLeft:
            {
              _iImageDropDown_X         = (int)(0.8 * _ImageDropDown.Width)
                                            + SystemInformation.BorderSize.Width;
              break;
            }
          case ContentAlignment.TopRight:
          case ContentAlignment.MiddleRight:
          case ContentAlignment.BottomRight:
            {
              _iImageDropDown_X         = this.Width - (int)(1.8 * _ImageDropDown.Width)
                                            - SystemInformation.BorderSize.Width;
              break;
            }
        }
      }

      // Vertical placement follows the alignment in both modes: top at 10, middle at (Height - 5)
      // / 2 (12 for a height of 30), bottom at Height - 10.
      switch (_my_ArrowAlign)
      {
        case ContentAlignment.TopLeft:
        case ContentAlignment.TopCenter:
        case ContentAlignment.TopRight:
          {
            _iImageDropDown_Y           = 10;
            break;
          }
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.MiddleRight:
          {
            _iImageDropDown_Y           = (this.Height - 5) / 2;
            break;
          }
        case ContentAlignment.BottomLeft:
        case ContentAlignment.BottomCenter:
        case ContentAlignment.BottomRight:
          {
            _iImageDropDown_Y           = this.Height - 10;
            break;
          }
      }

      e.Graphics.DrawImage(_ImageDropDown,
                           _iImageDropDown_X, _iImageDropDown_Y);
    }

    private void PaintArrow_Enhanced(PaintEventArgs e)
    {
        if (_my_ShowArrow == false)
        {
            return;
        }

        // Hands the current bitmap to the child button, which draws it centered; nothing is drawn
        // on this control.
        _customButtonArrow.ImageAlign = ContentAlignment.MiddleCenter;
        _customButtonArrow.Image      = _ImageDropDown;
    }
    //
    // Fit the dropdown zone to the button's size
    //
    private void UpdateDropDownZone()
    {
      int iArrowX                     = 0;

      // Without split mode the arrow X stays 0 and the child button is left unchanged.
      if (_my_SplitButton)
      {
        iArrowX                         = Width
                                          - _my_ArrowButtonWidth;
      }
      if (_customButtonArrow != null && _my_SplitButton)
      {
        _customButtonArrow.Width          = _my_ArrowButtonWidth;
        _customButtonArrow.Left           = iArrowX;
      }
    }
    //
    // Arrow Management
    //
    private void InitDropDownImages()
    {
      // Both bitmaps are rebuilt on each call: the normal one from ForeColor, the disabled one in
      // light gray, tagged "normal" and "disable".
      _ImageDropDown_Normal           = InitDropDownArrow(
                                        this.ForeColor,
                                        "normal");
      _ImageDropDown_Disable          = InitDropDownArrow(
                                        System.Drawing.Color.LightGray,
                                        "disable");

      if (this.Enabled)
      {
        SetDropDownImage(_ImageDropDown_Normal);
      }
      else
      {
        SetDropDownImage(_ImageDropDown_Disable);
      }
    }
    //
    // Create the arrow.
    //
    private Image InitDropDownArrow(Color color
                                    , String sTag = "")
    {
      Image                   img     = null;
      int                     cSize   = _my_ArrowSize;
      try
      {
        //
        // make sure it is an odd number but not too small.
        //
        if (cSize < 3)
        {
          cSize           = 3;
        }
        if ((cSize % 2) == 0)
        {
          cSize--;
        } // if ((cSize % 2) == 0)
        //
        //  Create the Arrow
        //
        int             cWidth  = cSize;
        int             cHeight = (cSize / 2) 
                                          + 1;

        using (Pen penDkGray = new Pen(color, 1.0f))
        {
          img = new Bitmap(cWidth, cHeight);
          using (Graphics g = Graphics.FromImage(img))
          {
            g.CompositingQuality = CompositingQuality.HighQuality;
            // Downward triangle: the full-width top edge at y 0 and the apex at the bottom center.
            Point[] ptTri = new Point[] {new Point(0, 0)
                                        , new Point(cWidth, 0)
                                        , new Point(cWidth / 2, cHeight)};
            g.FillPolygon(new SolidBrush(color), ptTri);

          } // using (Graphics g    
        }
      }
      catch (Exception)
      {
        img = null;
      }
      img.Tag                         = sTag;

      return img;
    }
    //
    // Set the current Display Image.
    //
    private void SetDropDownImage(Image image)
    {
      // Passing null leaves no arrow image, which also makes the arrow hit zone empty.
      _ImageDropDown                  = null;
      if (image != null)
      {
        _ImageDropDown                  = image;
      }
      Invalidate();
    }

    private void ShowDropdownForm()
    {


      // Location is in the parent's coordinates, so it is converted through Parent to screen
      // coordinates; the form opens left-aligned just under the control.
      Point pt = this.Location;
      //Change coordinates from Client to Screen
      Point location = this.Parent.PointToScreen(pt);

      _my_DropDowOpenForm.StartPosition = FormStartPosition.Manual;
      _my_DropDowOpenForm.Left          = location.X;
      _my_DropDowOpenForm.Top           = location.Y + this.Height;

      // ShowDialog is modal and returns only after the form closes.
      _my_DropDowOpenForm.ShowDialog();
    }

    //Manage the DropDownExpandWidth property
    //Execute actions before DropDown Opening.
    private void DoMouseDown()
    {
      if (this.Enabled == true)
      {
        if (_my_DropDowOpenAction == ENUM_DropDownOpenAction.Menu
            && _my_DropDowOpenMenu != null)
        {
          // The natural size is captured only on the first open, before any override below changes
          // it.
          if (_DropDownSaveMenuHeight == -1)
          {
            _DropDownSaveMenuHeight = _my_DropDowOpenMenu.Height;
          }
          if (_DropDownSaveMenuWidth == -1)
          {
            _DropDownSaveMenuWidth = _my_DropDowOpenMenu.Width;
          }

          // A fixed height turns off AutoSize; otherwise AutoSize is restored together with the
          // captured natural height.
          if (_my_MenuHeight > 0)
          {
            _my_DropDowOpenMenu.AutoSize = false;
            _my_DropDowOpenMenu.Height = _my_MenuHeight;
          }
          else
          {
            _my_DropDowOpenMenu.AutoSize = true;
            _my_DropDowOpenMenu.Height = _DropDownSaveMenuHeight;
          }

          DropDownExpandWidth();
        }
          else
          {
            // A valid form target needs no preparation here; only when neither a menu nor a form
            // is available is _ClickArrow raised.
            if (_my_DropDowOpenAction == ENUM_DropDownOpenAction.Form
                && _my_DropDowOpenForm != null)
            {
            }
            else
            {
              OnClickArrow(this
                           , new EventArgs());
            }
          }
      }
    }
    //
    // Affiche le contenu d'un DropDownMenu
    //
    private void ShowDropdownMenu()
    {
      // Swallows exactly one open request after the menu was dismissed by clicking on the arrow.
      if (_bSkipNextOpen == true)
      {
        _bSkipNextOpen = false;
        return;
      }
      // Menus with no items are never shown.
      if (_my_DropDowOpenMenu != null
          && _my_DropDowOpenMenu.Items.Count > 0)
      {
        // Handlers are attached on each open and removed again in DropDownMenuStrip_Closing.
        _my_DropDowOpenMenu.Closing       += new ToolStripDropDownClosingEventHandler(DropDownMenuStrip_Closing);
        _my_DropDowOpenMenu.ItemClicked   += new ToolStripItemClickedEventHandler(DropDownMenuStrip_ItemClicked);

        HorizontalAlignment disableExpand = _my_MenuAlign;

        // With _ExpandWidth the menu is already as wide as the control, so it is placed centered
        // whatever _MenuAlign says.
        if (_my_ExpandWidth == true)
        {
          disableExpand                     = HorizontalAlignment.Center;
        }

        switch (disableExpand)
        {
          case HorizontalAlignment.Center:
            {
              if (_my_MagnetAlign == true
                  && _my_MagnetControl != null)
              {
                // The offset is relative to the magnet control and centers the menu over it plus
                // this button; widths 100 and 20 with a 118-wide menu give X 1.
                OpenDropdownMenu(_my_MagnetControl,
                                new Point((_my_MagnetControl.Width + this.Width - _my_DropDowOpenMenu.Width) / 2, this.Height));
              }
              else
              {
                // Example: a 100-wide button with a 60-wide menu opens it at X 20, just below the
                // control.
                OpenDropdownMenu(this,
                                new Point((this.Width - _my_DropDowOpenMenu.Width) / 2, this.Height));
              }
              break;
            }
          case HorizontalAlignment.Left:
            {
              if (_my_MagnetAlign == true
                  && _my_MagnetControl != null)
              {
                OpenDropdownMenu(_my_MagnetControl, new Point(0, this.Height));
              }
              else
              {
                OpenDropdownMenu(this, new Point(0, this.Height));
              }
              break;
            }
          case HorizontalAlignment.Right:
            {
              // Right edges line up: 100 - 60 = 40. The magnet settings are not used for this
              // alignment.
              OpenDropdownMenu(this, new Point(this.Width - _my_DropDowOpenMenu.Width, this.Height));
              break;
            }
        }
      }
    }
    private void OpenDropdownMenu(System.Windows.Forms.Control control,
                                Point point)
    {
      try
      {
        // Exceptions from Show are ignored, and the dropped flag is set either way.
        _my_DropDowOpenMenu.Show(control, point);
      }
      catch (Exception)
      {
      }
      _bMenuDropped = true;
    }
    private void CloseDropdownMenu()
    {
      if (_my_DropDowOpenMenu != null)
      {
        _my_DropDowOpenMenu.Close();
      }
    }
    //
    // Called just before the DropDown Menu is closed.
    //
    private void DropDownMenuStrip_Closing(object sender
                                          , ToolStripDropDownClosingEventArgs e)
    {
      try
      {
        // Removes the handlers added when the menu was shown.
        _my_DropDowOpenMenu.Closing       -= new ToolStripDropDownClosingEventHandler(DropDownMenuStrip_Closing);
        _my_DropDowOpenMenu.ItemClicked   -= new ToolStripItemClickedEventHandler(DropDownMenuStrip_ItemClicked);
      }
      catch (Exception)
      {

      }

      _bMenuDropped                       = false;

      // The click that closed the menu also reaches OnMouseDown, where _bMenuDropped is now false;
      // if that click was on the arrow, the skip flag stops it from reopening the menu.
      if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
      {
        _bSkipNextOpen                    = _bMouseInArrow;
      }
    } //DropDownMenuStrip_Closing
    private int GetDropDownMenuItemHeight()
    {
      // Returns the tallest item height, or -1 when there is no menu or no items.
      int     cValue                      = -1;

      if (_my_DropDowOpenMenu != null)
      {
        for (int t = 0; t < _my_DropDowOpenMenu.Items.Count; t++)
        {
          if (_my_DropDowOpenMenu.Items[t].Height > cValue)
          {
            cValue                          = _my_DropDowOpenMenu.Items[t].Height;
          }
        }
      }
      return cValue;
    }
    //
    // Update the dropdown menu item width
    //
    private void DropDownExpandWidth()
    {
      if (_my_DropDowOpenMenu != null)
      {
        if (_my_ExpandWidth == true)
        {
          // Fixed width needs AutoSize off; without a fixed height the captured natural height is
          // put back.
          _my_DropDowOpenMenu.AutoSize      = false;

          if (_my_MenuHeight <= 0)
          {
            _my_DropDowOpenMenu.Height        = _DropDownSaveMenuHeight;
          }
          int iValue;
          if (_my_MagnetAlign == true
                  && _my_MagnetControl != null)
          {
            // Example: a 200-wide magnet control plus this 20-wide button gives 220, then 218
            // after the decrease below; a lone 80-wide button with a 120-wide natural menu gives
            // 118.
            iValue                            = _my_MagnetControl.Width
                                                + this.Width;
          }
          else
          {
            iValue                            = this.Width;
          }

          if (iValue < _DropDownSaveMenuWidth)
          {
            iValue                            = _DropDownSaveMenuWidth;
          }
          //
          // Decrease by 2 to ensure the exact arrow placement
          //
          iValue                            = iValue - 2;

          _my_DropDowOpenMenu.Width         = iValue;

          for (int t = 0; t < _my_DropDowOpenMenu.Items.Count; t++)
          {
            // Each item is widened to the menu width so the highlight spans the full menu.
            _my_DropDowOpenMenu.Items[t].AutoSize   = false;
            _my_DropDowOpenMenu.Items[t].Width      = _my_DropDowOpenMenu.Width;
          }
        }
        else
        {
          // Undoes the widening: the menu auto-sizes unless a fixed height is set, and every item
          // auto-sizes again.
          _my_DropDowOpenMenu.AutoSize      = (_my_MenuHeight > 0) ? false : true;

          for (int t = 0; t < _my_DropDowOpenMenu.Items.Count; t++)
          {
            _my_DropDowOpenMenu.Items[t].AutoSize   = true;
          }
        }
      }
    } //DropDownExpandWidth

    //
    // Click an item of the DropDown Menu
    //
    private void DropDownMenuStrip_ItemClicked(object sender
                                              , ToolStripItemClickedEventArgs e)
    {
      _my_ItemClicked                   = e.ClickedItem;

      // Only a split button follows the clicked item; the text changes at once and OnClick replays
      // the item later.
      if ((_my_SwitchMenu == true) && (_my_SplitButton == true))
      {
        _MenuItemSwitched               = _my_ItemClicked;
        Text                            = _my_ItemClicked.Text;
      }
      else
      {
        _MenuItemSwitched               = null;
      }
    }
    private void buttonDropDown_MouseDown(object sender
                                         , MouseEventArgs e)
    {
      // Unlike OnMouseDown this always opens rather than toggling, and still runs DoMouseDown
      // first for sizing or the _ClickArrow event.
      DoMouseDown();
        //
        // Manage the dropdown zone
        //
      switch (_my_DropDowOpenAction)
        {
          case ENUM_DropDownOpenAction.Menu:
            {
              if (_my_DropDowOpenMenu != null)
              {
                ShowDropdownMenu();
              }
              break;
            }
          case ENUM_DropDownOpenAction.Form:
            {
              if (_my_DropDowOpenForm != null)
              {
                ShowDropdownForm();
              }
              break;
            }
        }
    }
    #endregion private override
    #endregion EVENT HANDLER
  }
}
