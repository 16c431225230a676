/*
 * Extends CheckBox into a toggle button that, after the base button is painted, draws its own text
 * whose content, font, color and alignment depend on Checked. Each property setter stores its
 * value and invalidates so the next OnPaint uses it. The two back-color setters also apply the
 * matching color at once through Set_BackColor, which OnCheckedChanged calls again on every
 * toggle. OnCreateControl turns on UserPaint and forces button appearance, and OnAppearanceChanged
 * keeps it there. Paint_OnOff computes an anchor point and StringFormat from the state's alignment
 * and padding, then picks font and brush, falling back to Font and ForeColor.
 */
namespace Telmetec.xControls { using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telmetec.Flags;
#region xCheckBox
/// <summary>
/// xCheckBox class
/// </summary>
public class xCheckBox : CheckBox
{
    #region Variables locales (Privées)

    /// <summary>
    /// State texts, empty by default; Paint_OnOff draws the one matching Checked.
    /// </summary>
    private string _my_TextON = "";
    private string _my_TextOFF = "";
    /// <summary>
    /// new Color() is Color.Empty, so both back colors count as unset until assigned, and
    /// Set_BackColor then leaves BackColor untouched.
    /// </summary>
    private Color _my_BackColorON = new Color();
    private Color _my_BackColorOFF = new Color();
    /// <summary>
    /// Text colors; an empty value makes Paint_OnOff fall back to ForeColor.
    /// </summary>
    private Color _my_ColorON = new Color();
    private Color _my_ColorOFF = new Color();
    /// <summary>
    /// Alignments pick both the anchor point and the StringFormat in Paint_OnOff; MiddleRight
    /// matches the DefaultValue attributes.
    /// </summary>
    private ContentAlignment _my_TextAlignON = ContentAlignment.MiddleRight;
    private ContentAlignment _my_TextAlignOFF = ContentAlignment.MiddleRight;
    /// <summary>
    /// Pixel distance kept between the text anchor and the control edge for every alignment not
    /// centered on that axis.
    /// </summary>
    private int _my_Padding = 3;
    /// <summary>
    /// Null fonts make Paint_OnOff use the control's Font.
    /// </summary>
    private Font _my_FontON;
    private Font _my_FontOFF;

    /// <summary>
    /// Anchor of the last drawn text, recomputed on each paint; an alignment outside the switch's
    /// nine cases keeps the previous values, initially 0, 0.
    /// </summary>
    private int _iLeft;
    private int _iTop;

    #endregion

    public xCheckBox()
        : base()
    {
    }



    #region Texts

    [Category("xCheckBox")]
    [DefaultValue("")]
    [Description("Text displayed when checkbox is ON")]
    public string _TextON
    {
        get
        {
            return _my_TextON;
        }
        set
        {
            _my_TextON = value;
            // Invalidate schedules a repaint so the new text appears without any other change.
            this.Invalidate();
        }
    }
    [Category("xCheckBox")]
    [DefaultValue("")]
    [Description("Text displayed when checkbox is OFF")]
    public string _TextOFF
    {
        get
        {
            return _my_TextOFF;
        }
        set
        {
            _my_TextOFF = value;
            this.Invalidate();
        }
    }


    #endregion

    #region Brushes

    [Category("xCheckBox")]
    [Description("BackColor ON")]
    public Color _BackColorON
    {
        get
        {
            return _my_BackColorON;
        }
        set
        {
            _my_BackColorON = value;
            // Reapplies the back color for the current Checked state, so a change to the active
            // state's color shows at once.
            Set_BackColor();
            this.Invalidate();
        }
    }
    [Category("xCheckBox")]
    [Description("BackColor OFF")]
    public Color _BackColorOFF
    {
        get
        {
            return _my_BackColorOFF;
        }
        set
        {
            _my_BackColorOFF = value;
            Set_BackColor();
            this.Invalidate();
        }
    }



    [Category("xCheckBox")]
    [Description("Color ON")]
    public Color _ColorON
    {
        get
        {
            return _my_ColorON;
        }
        set
        {
            _my_ColorON = value;
            this.Invalidate();
        }
    }
    [Category("xCheckBox")]
    [Description("Color OFF")]
    public Color _ColorOFF
    {
        get
        {
            return _my_ColorOFF;
        }
        set
        {
            _my_ColorOFF = value;
            this.Invalidate();
        }
    }
    #endregion

    #region Text Align

    [Category("xCheckBox")]
    [DefaultValue(ContentAlignment.MiddleRight)]
    [Description("Position of Text displayed when checkbox is ON")]
    public ContentAlignment _TextAlignON
    {
        get
        {
            return _my_TextAlignON;
        }
        set
        {
            _my_TextAlignON = value;
            this.Invalidate();
        }
    }
    [Category("xCheckBox")]
    [DefaultValue(ContentAlignment.MiddleRight)]
    [Description("Position of Text displayed when checkbox is OFF")]
    public ContentAlignment _TextAlignOFF
    {
        get
        {
            return _my_TextAlignOFF;
        }
        set
        {
            _my_TextAlignOFF = value;
            this.Invalidate();
        }
    }


    #endregion

    #region Padding
    [Category("xCheckBox")]
    [DefaultValue(3)]
    [Description("Padding used on displayed Text")]
    public int _Padding
    {
        get
        {
            return _my_Padding;
        }
        set
        {
            _my_Padding = value;
            this.Invalidate();
        }
    }

    [Category("xCheckBox")]
    [Description("Font Text displayed when checkbox is ON")]
    public Font _FontON
    {
        get
        {
            return _my_FontON;
        }
        set
        {
            _my_FontON = value;
            this.Invalidate();
        }
    }
    [Category("xCheckBox")]
    [Description("Font Text displayed when checkbox is OFF")]
    public Font _FontOFF
    {
        get
        {
            return _my_FontOFF;
        }
        set
        {
            _my_FontOFF = value;
            this.Invalidate();
        }
    }
    #endregion


    #region Events

    protected override void OnCreateControl()
    {
        this.SetStyle(ControlStyles.UserPaint, true);
        base.OnCreateControl();
        // Forces button appearance after creation; OnAppearanceChanged resets any later change
        // back to Button.
        Appearance = Appearance.Button;
    }

    protected override void OnPaint(PaintEventArgs pEvent)
    {
        // The base button is painted first so the state text drawn by Paint_OnOff lands on top of
        // it.
        base.OnPaint(pEvent);
        Paint_OnOff(pEvent);
    }

    protected override void OnAppearanceChanged(EventArgs e)
    {
        // Overwrites whatever Appearance was just assigned before raising the event, so handlers
        // observe Button.
        Appearance = Appearance.Button;
        base.OnAppearanceChanged(e);
    }

    protected override void OnCheckedChanged(EventArgs e)
    {
        // BackColor is updated before the base raises CheckedChanged, so handlers already see the
        // new state's color.
        Set_BackColor();
        base.OnCheckedChanged(e);
    }

    #endregion

    #region Methodes privées

    /// <summary>
    /// An empty color for the current state leaves BackColor as it was: with only _BackColorON set,
    /// unchecking keeps the ON color showing.
    /// </summary>
    private void Set_BackColor()
    {
        if (Checked)
        {
            if (!_my_BackColorON.IsEmpty)
            {
                this.BackColor = _my_BackColorON;
            }
        }
        else
        {
            if (!_my_BackColorOFF.IsEmpty)
            {
                this.BackColor = _my_BackColorOFF;
            }
        }

    }
    private void Paint_OnOff(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        StringFormat stringFormat1 = new StringFormat();
        // Centered defaults, replaced by the switch for each of the nine alignments.
        stringFormat1.Alignment = StringAlignment.Center;
        stringFormat1.LineAlignment = StringAlignment.Center;
        ContentAlignment oTextAlignPos;

        if (Checked)
        {
            oTextAlignPos = _my_TextAlignON;
        }
        else
        {
            oTextAlignPos = _my_TextAlignOFF;
        }
        // The anchor sits at padding from the named edges or at the midpoint, and the StringFormat
        // aligns the text to it: MiddleRight on a 100 by 30 control with padding 3 gives (97, 15)
        // with Far alignment, so the text ends at x 97 and is centered on y 15.
        switch (oTextAlignPos)
        {
            case ContentAlignment.BottomCenter:
                _iTop = this.Height - _my_Padding;
                _iLeft = this.Width / 2;
                stringFormat1.LineAlignment = StringAlignment.Far;
                stringFormat1.Alignment = StringAlignment.Center;
                break;
            case ContentAlignment.BottomLeft:
                _iTop = this.Height - _my_Padding;
                _iLeft = _my_Padding;
                stringFormat1.LineAlignment = StringAlignment.Far;
                stringFormat1.Alignment = StringAlignment.Near;
                break;
            case ContentAlignment.BottomRight:
                _iTop = this.Height - _my_Padding;
                _iLeft = this.Width - _my_Padding;
                stringFormat1.LineAlignment = StringAlignment.Far;
                stringFormat1.Alignment = StringAlignment.Far;
                break;
            case ContentAlignment.MiddleCenter:
                _iTop = this.Height / 2;
                _iLeft = this.Width / 2;
                stringFormat1.LineAlignment = StringAlignment.Center;
                stringFormat1.Alignment = StringAlignment.Center;
                break;
            case ContentAlignment.MiddleLeft:
                _iTop = this.Height / 2;
                _iLeft = _my_Padding;
                stringFormat1.LineAlignment = StringAlignment.Center;
                stringFormat1.Alignment = StringAlignment.Near;
                break;
            case ContentAlignment.MiddleRight:
                _iTop = this.Height / 2;
                _iLeft = this.Width - _my_Padding;
                stringFormat1.LineAlignment = StringAlignment.Center;
                stringFormat1.Alignment = StringAlignment.Far;
                break;
            case ContentAlignment.TopCenter:
                _iTop = _my_Padding;
                _iLeft = this.Width / 2;
                stringFormat1.LineAlignment = StringAlignment.Near;
                stringFormat1.Alignment = StringAlignment.Center;
                break;
            case ContentAlignment.TopLeft:
                _iTop = _my_Padding;
                _iLeft = _my_Padding;
                stringFormat1.LineAlignment = StringAlignment.Near;
                stringFormat1.Alignment = StringAlignment.Near;
                break;
            case ContentAlignment.TopRight:
                _iTop = _my_Padding;
                _iLeft = this.Width - _my_Padding;
                stringFormat1.LineAlignment = StringAlignment.Near;
                stringFormat1.Alignment = StringAlignment.Far;
                break;
        }

        Brush colorToDraw = new SolidBrush(ForeColor);
        string szTextToDraw = "";
        Font fontUsed = null;

        // Text and font come from the state pair; an empty text draws nothing visible.
        if (Checked)
        {
            szTextToDraw = _my_TextON;
            fontUsed = _my_FontON;
        }
        else
        {
            szTextToDraw = _my_TextOFF;
            fontUsed = _my_FontOFF;
        }
        if (fontUsed == null)
        {
            fontUsed = Font;
        }

        // Color priority: disabled gives LightGray regardless of state, else the state's color,
        // else ForeColor when that color is empty.
        if (!this.Enabled)
        {
            colorToDraw = new SolidBrush(Color.LightGray);
        }
        else if (Checked)
        {
            if (_my_ColorON.IsEmpty)
            {
                colorToDraw = new SolidBrush(ForeColor);
            }
            else
            {
                colorToDraw = new SolidBrush(_my_ColorON);
            }
        }
        else
        {
            if (_my_ColorOFF.IsEmpty)
            {
                colorToDraw = new SolidBrush(ForeColor);
            }
            else
            {
                colorToDraw = new SolidBrush(_my_ColorOFF);
            }
        }
        // Draws at the anchor point computed above; the StringFormat decides which side of the
        // text touches it.
        g.DrawString(szTextToDraw, fontUsed, colorToDraw, _iLeft, _iTop, stringFormat1);

        colorToDraw.Dispose();
    }

    #endregion
}



#endregion
}
