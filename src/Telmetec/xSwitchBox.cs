/*
 * Extends CheckBox into a button that paints a small filled triangle, or a plus or minus glyph,
 * whose orientation flips with Checked. InitArrowImages pre-renders every direction into fields,
 * in a normal color from ForeColor and a disabled LightGray color; it runs on control creation and
 * whenever the arrow size, direction or either back color is set. OnPaint lets the base draw the
 * button, then PaintArrow fetches the image for the current direction, state and Enabled through
 * GetArrow and places it according to ImageAlign. SetBackgroundColor, called on creation,
 * back-color changes and each toggle, swaps BackColor between the ON and OFF colors except in
 * PlusMoins mode.
 */
namespace Telmetec.xControls { using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telmetec.Flags;
#region xSwitchBox
/// <summary>
/// xSwitchBox class
/// </summary>
public class xSwitchBox : CheckBox
{
    #region Variables locales (Privées)
    /// <summary>
    /// Image chosen by GetArrow during the last PaintArrow call.
    /// </summary>
    private Image _my_ImageArrow;
    /// <summary>
    /// Pre-rendered images, Normal in ForeColor and Disable in LightGray; they keep the ForeColor
    /// captured at the last InitArrowImages call, and all are null while the direction is None or
    /// when rendering threw.
    /// </summary>
    private Image _my_ImageArrowDown_Normal;
    private Image _my_ImageArrowDown_Disable;
    private Image _my_ImageArrowUp_Normal;
    private Image _my_ImageArrowUp_Disable;
    private Image _my_ImageArrowLeft_Normal;
    private Image _my_ImageArrowLeft_Disable;
    private Image _my_ImageArrowRight_Normal;
    private Image _my_ImageArrowRight_Disable;
    private Image _my_ImageArrowPlus_Normal;
    private Image _my_ImageArrowPlus_Disable;
    private Image _my_ImageArrowMoins_Normal;
    private Image _my_ImageArrowMoins_Disable;
    /// <summary>
    /// Start as Color.Empty; SetBackgroundColor assigns them to BackColor without testing for
    /// empty, and InitArrow uses them as the plus and minus glyph colors.
    /// </summary>
    private Color _my_BackColorON = new Color();
    private Color _my_BackColorOFF = new Color();
    /// <summary>
    /// Requested side in pixels; InitArrow raises it to at least 3 and makes it odd.
    /// </summary>
    private int _my_ArrowSize = 9;
    /// <summary>
    /// None disables all arrow drawing and image rendering.
    /// </summary>
    private ENUM_ArrowDirection _my_ArrowDirection = ENUM_ArrowDirection.None;
    /// <summary>
    /// Top-left of the arrow image, recomputed on each paint from ImageAlign and the control size.
    /// </summary>
    private int _iImageArrow_X;
    private int _iImageArrow_Y;
    #endregion

    public xSwitchBox()
        : base()
    {
    }

    #region Brushes

    [Category("xSwitchBox")]
    [Description("BackColor ON")]
    public Color _BackColorOn
    {
        get
        {
            return _my_BackColorON;
        }
        set
        {
            _my_BackColorON = value;
            // Images are re-rendered because the plus and minus glyphs are drawn in the ON and OFF
            // back colors.
            InitArrowImages();
            SetBackgroundColor();
            this.Invalidate();
        }
    }
    [Category("xSwitchBox")]
    [Description("BackColor OFF")]
    public Color _BackColorOff
    {
        get
        {
            return _my_BackColorOFF;
        }
        set
        {
            _my_BackColorOFF = value;
            InitArrowImages();
            SetBackgroundColor();
            this.Invalidate();
        }
    }

    #endregion


    #region Arrow (Normal)

    [Category("xSwitchBox")]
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
            // Every image is rebuilt at the new size before the repaint.
            InitArrowImages();
            this.Invalidate();
        }
    }
    [Category("xSwitchBox")]
    [DefaultValue(ENUM_ArrowDirection.None)]
    [Description("Arrow")]
    public ENUM_ArrowDirection _ArrowDirection
    {
        get
        {
            return _my_ArrowDirection;
        }
        set
        {
            _my_ArrowDirection = value;
            // Rebuilds images since InitArrow reads this field: switching away from None is what
            // produces non-null images.
            InitArrowImages();
            this.Invalidate();
        }
    }

    #endregion

    #region Events

    protected override void OnCreateControl()
    {
        this.SetStyle(ControlStyles.UserPaint, true);
        base.OnCreateControl();
        // Sequence matters: BackColor is first made Transparent, images are built, then
        // SetBackgroundColor replaces Transparent with the state color except in PlusMoins mode,
        // which keeps it.
        Appearance = Appearance.Button;
        BackColor = Color.Transparent;
        InitArrowImages();
        SetBackgroundColor();
    }

    protected override void OnPaint(PaintEventArgs pEvent)
    {
        // Base button first, arrow image on top.
        base.OnPaint(pEvent);
        PaintArrow(pEvent);
    }

    protected override void OnAppearanceChanged(EventArgs e)
    {
        // Resets any newly assigned Appearance to Button before raising the event.
        Appearance = Appearance.Button;
        base.OnAppearanceChanged(e);
    }

    protected override void OnCheckedChanged(EventArgs e)
    {
        // Back color changes before the base raises CheckedChanged; the image flip needs no work
        // here because GetArrow reads Checked on each paint.
        SetBackgroundColor();
        base.OnCheckedChanged(e);
    }

    #endregion

    #region Dispose

    protected override void Dispose(bool disposing)
    {
        // Resets BackColor to Transparent, then lets the base release the control.
        BackColor = Color.Transparent;
        base.Dispose(disposing);
    }

    #endregion

    #region Methodes privées


    private void SetBackgroundColor()
    {
        // le checkbox PlusMoins n'a pas de couleur de fond
        if (_my_ArrowDirection == ENUM_ArrowDirection.PlusMoins)
        {
            return;
        }
        // Other modes assign the state's color even when it is Color.Empty.
        if (Checked)
        {
            this.BackColor = _my_BackColorON;
        }
        else
        {
            this.BackColor = _my_BackColorOFF;
        }
    }
    private void InitArrowImages()
    {
        // Each pair renders one shape in ForeColor and in LightGray; InitArrow returns null for
        // every call while _my_ArrowDirection is None, whatever direction is passed.
        _my_ImageArrowDown_Normal = InitArrow(ForeColor, ENUM_ArrowDirection.Down);
        _my_ImageArrowDown_Disable = InitArrow(Color.LightGray, ENUM_ArrowDirection.Down);

        _my_ImageArrowUp_Normal = InitArrow(ForeColor, ENUM_ArrowDirection.Up);
        _my_ImageArrowUp_Disable = InitArrow(Color.LightGray, ENUM_ArrowDirection.Up);

        _my_ImageArrowLeft_Normal = InitArrow(ForeColor, ENUM_ArrowDirection.Left);
        _my_ImageArrowLeft_Disable = InitArrow(Color.LightGray, ENUM_ArrowDirection.Left);

        _my_ImageArrowRight_Normal = InitArrow(ForeColor, ENUM_ArrowDirection.Right);
        _my_ImageArrowRight_Disable = InitArrow(Color.LightGray, ENUM_ArrowDirection.Right);


        // Plus and minus glyphs ignore the color argument for their text, so each Normal and
        // Disable pair is drawn in the same back color.
        _my_ImageArrowPlus_Normal = InitArrow(ForeColor, ENUM_ArrowDirection.PlusMoins, "+");
        _my_ImageArrowPlus_Disable = InitArrow(Color.LightGray, ENUM_ArrowDirection.PlusMoins, "+");

        _my_ImageArrowMoins_Normal = InitArrow(ForeColor, ENUM_ArrowDirection.PlusMoins, "-");
        _my_ImageArrowMoins_Disable = InitArrow(Color.LightGray, ENUM_ArrowDirection.PlusMoins, "-");


    }
    private Image InitArrow(Color color, ENUM_ArrowDirection direction, string PlusMoins = "")
    {
        // Checks the control's current direction, not the direction argument.
        if (_my_ArrowDirection == ENUM_ArrowDirection.None)
        {
            return null;
        }
        Image imageRetour = null;
        int iHeight = _my_ArrowSize;

        try
        {
            // Clamping and oddness: size 2 becomes 3, size 10 becomes 9, size 9 stays 9.
            if (iHeight < 3)
            {
                iHeight = 3; // on ne détecte pas les erreurs mais c'est pas grave
            }
            //toujours impair
            if ((iHeight % 2) == 0)
            {
                // An odd side puts the apex at iWidth / 2 on the middle pixel: for 9 pixels, 0 to
                // 8, the apex is x 4.
                iHeight--;
            }
            // Images are square.
            int iWidth = iHeight;
            using (var p = new System.Drawing.Pen(color, 1))
            {
                imageRetour = new Bitmap(iWidth, iHeight);

                using (Graphics g = Graphics.FromImage(imageRetour))
                {
                    g.CompositingQuality = CompositingQuality.HighQuality;

                    Point[] points = null;

                    switch (direction)
                    {
                        // Each triangle spans two corners of one side and points to the midpoint
                        // of the opposite side; Down with side 9 uses (0,0), (9,0) and (4,9).
                        case ENUM_ArrowDirection.Down:
                            points = new Point[] { 
                        new Point(0, 0), 
                        new Point(iWidth, 0), 
                        new Point(iWidth / 2, iHeight), 
                    };
                            g.FillPolygon(new SolidBrush(color), points);
                            break;
                        case ENUM_ArrowDirection.Up:
                            points = new Point[] { 
                        new Point(0, iHeight), 
                        new Point(iWidth, iHeight), 
                        new Point(iWidth / 2, 0), 
                    };
                            g.FillPolygon(new SolidBrush(color), points);
                            break;
                        case ENUM_ArrowDirection.Right:
                            points = new Point[] { 
                        new Point(0, 0), 
                        new Point(0, iHeight), 
                        new Point(iWidth, iHeight / 2), 
                    };
                            g.FillPolygon(new SolidBrush(color), points);
                            break;
                        case ENUM_ArrowDirection.Left:
                            points = new Point[] { 
                        new Point(0, iHeight / 2), 
                        new Point(iWidth, 0), 
                        new Point(iWidth, iHeight), 
                    };
                            g.FillPolygon(new SolidBrush(color), points);
                            break;
                        case ENUM_ArrowDirection.PlusMoins:
                            StringFormat stringFormat1 = new StringFormat();
                            stringFormat1.Alignment = StringAlignment.Center;
                            stringFormat1.LineAlignment = StringAlignment.Center;
                            var colorToDraw = new SolidBrush(color);
                            // la couleur de fond ne peut être blanc sinon on ne le voit pas
                            switch (PlusMoins)
                            {
                                // The sign picks the text color: ON back color for plus, OFF back
                                // color for minus.
                                case "+":
                                    colorToDraw = new SolidBrush(_my_BackColorON);
                                    break;
                                case "-":
                                    colorToDraw = new SolidBrush(_my_BackColorOFF);
                                    break;
                            }
                            // Text is centered on the bitmap's middle point, (4, 4) for side 9,
                            // with an em size equal to the side.
                            g.DrawString(PlusMoins, new Font("Arial Black", iHeight, FontStyle.Bold), colorToDraw, iWidth / 2, iHeight / 2, stringFormat1);
                            colorToDraw.Dispose();
                            break;
                    }

                }
            }
        }
        catch (Exception)
        {
            // Any failure while creating or drawing yields a null image instead of an exception.
            imageRetour = null;
        }

        return imageRetour;
    }
    /// <summary>
    /// Maps direction, Checked and Enabled to a cached image: the unchecked state shows the named
    /// direction and the checked state its opposite, e.g. Down shows a down arrow unchecked and an
    /// up arrow checked, and PlusMoins shows plus then minus. Disabled controls get the LightGray
    /// versions; None gives null.
    /// </summary>
    private Image GetArrow()
    {
        Image im = null;
        if (this.Enabled)
        {
            switch (_my_ArrowDirection)
            {
                case ENUM_ArrowDirection.None:
                    break;
                case ENUM_ArrowDirection.Down:
                    if (Checked)
                    {
                        im = _my_ImageArrowUp_Normal;
                    }
                    else
                    {
                        im = _my_ImageArrowDown_Normal;
                    }
                    break;
                case ENUM_ArrowDirection.Up:
                    if (Checked)
                    {
                        im = _my_ImageArrowDown_Normal;
                    }
                    else
                    {
                        im = _my_ImageArrowUp_Normal;
                    }
                    break;
                case ENUM_ArrowDirection.Right:
                    if (Checked)
                    {
                        im = _my_ImageArrowLeft_Normal;
                    }
                    else
                    {
                        im = _my_ImageArrowRight_Normal;
                    }
                    break;
                case ENUM_ArrowDirection.Left:
                    if (Checked)
                    {
                        im = _my_ImageArrowRight_Normal;
                    }
                    else
                    {
                        im = _my_ImageArrowLeft_Normal;
                    }
                    break;
                case ENUM_ArrowDirection.PlusMoins:
                    if (Checked)
                    {
                        im = _my_ImageArrowMoins_Normal;
                    }
                    else
                    {
                        im = _my_ImageArrowPlus_Normal;
                    }
                    break;
            }

        }
        else
        {
            // Same mapping as above using the LightGray images.
            switch (_my_ArrowDirection)
            {
                case ENUM_ArrowDirection.Down:
                    {
                        if (Checked)
                        {
                            im = _my_ImageArrowUp_Disable;
                        }
                        else
                        {
                            im = _my_ImageArrowDown_Disable;
                        }
                        break;
                    }
                case ENUM_ArrowDirection.Up:
                    {
                        if (Checked)
                        {
                            im = _my_ImageArrowDown_Disable;
                        }
                        else
                        {
                            im = _my_ImageArrowUp_Disable;
                        }
                        break;
                    }
                case ENUM_ArrowDirection.Right:
                    {
                        if (Checked)
                        {
                            im = _my_ImageArrowLeft_Disable;
                        }
                        else
                        {
                            im = _my_ImageArrowRight_Disable;
                        }
                        break;
                    }
                case ENUM_ArrowDirection.Left:
                    {
                        if (Checked)
                        {
                            im = _my_ImageArrowRight_Disable;
                        }
                        else
                        {
                            im = _my_ImageArrowLeft_Disable;
                        }
                        break;
                    }
                case ENUM_ArrowDirection.PlusMoins:
                    {
                        if (Checked)
                        {
                            im = _my_ImageArrowMoins_Disable;
                        }
                        else
                        {
                            im = _my_ImageArrowPlus_Disable;
                        }
                        break;
                    }
                case ENUM_ArrowDirection.None:
                    break;
                default:
                    break;
            }
        }
        return im;
    }
    private void PaintArrow(PaintEventArgs e)
    {
        // No image exists for None, so nothing is drawn.
        if (_my_ArrowDirection == ENUM_ArrowDirection.None)
        {
            return;
        }
        // Gap in pixels from the edge for left, right, top and bottom alignments; centered axes
        // ignore it.
        int iMargin = 5;

        // The image is looked up on every paint, so state and Enabled changes appear without
        // re-rendering.
        _my_ImageArrow = GetArrow();

        // Horizontal position from ImageAlign's column: with Width 80 and a 9 pixel image,
        // centered gives (80 - 9) / 2 = 35, left gives 5 and right gives 80 - 9 - 5 = 66.
        switch (ImageAlign)
        {
            case ContentAlignment.TopCenter:
            case ContentAlignment.MiddleCenter:
            case ContentAlignment.BottomCenter:
                _iImageArrow_X = (Width - _my_ImageArrow.Width) / 2;
                break;
            case ContentAlignment.TopLeft:
            case ContentAlignment.MiddleLeft:
            case ContentAlignment.BottomLeft:
                _iImageArrow_X = iMargin;
                break;
            case ContentAlignment.TopRight:
            case ContentAlignment.MiddleRight:
            case ContentAlignment.BottomRight:
                _iImageArrow_X = Width - _my_ImageArrow.Width - iMargin;
                break;
        }

        // Vertical position from ImageAlign's row, the same way: Height 24 centered gives (24 - 9)
        // / 2 = 7 by integer division.
        switch (ImageAlign)
        {
            case ContentAlignment.TopLeft:
            case ContentAlignment.TopCenter:
            case ContentAlignment.TopRight:
                _iImageArrow_Y = iMargin;
                break;
            case ContentAlignment.MiddleLeft:
            case ContentAlignment.MiddleCenter:
            case ContentAlignment.MiddleRight:
                _iImageArrow_Y = (Height - _my_ImageArrow.Height) / 2;
                break;
            case ContentAlignment.BottomLeft:
            case ContentAlignment.BottomCenter:
            case ContentAlignment.BottomRight:
                _iImageArrow_Y = Height - _my_ImageArrow.Height - iMargin;
                break;
        }

        e.Graphics.DrawImage(_my_ImageArrow, _iImageArrow_X, _iImageArrow_Y);
    }

    #endregion

    #region Enums


    /// <summary>
    /// Arrow modes; each direction names the arrow shown while unchecked, and PlusMoins shows a
    /// plus sign unchecked and a minus sign checked.
    /// </summary>
    public enum ENUM_ArrowDirection
    {
        None = 0,
        Down = 1,
        Up = 2,
        Right = 3,
        Left = 4,
        PlusMoins = 5,
    }

    #endregion
}



#endregion
}
