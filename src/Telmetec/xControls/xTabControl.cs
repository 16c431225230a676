/*
 * Paints the tab headers of a standard tab control itself. Designer-visible properties hold a
 * font, text color and background color for unselected tabs and another set for the selected tab,
 * plus one switch that turns each set on. Every setter calls Invalidate so the change is redrawn.
 * Once the control is created it switches to owner-drawn fixed-size tabs and hooks a DrawItem
 * handler. That handler picks the settings that match the tab's selected state, falls back to the
 * page's own colors and the event font, and rotates the text for tabs on the left or right edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Telmetec.xControls
{
    public class xTabControl : TabControl
    {
        #region "Declarations"

        /// <summary>
        /// Settings for unselected tabs; DrawItem reads them only while _my_TabUseColors is true.
        /// </summary>
        private Font _my_TabFont;
        private Color _my_TabColor;
        private Color _my_TabColorBack;
        private bool _my_TabUseColors;

        /// <summary>
        /// Settings for the selected tab; DrawItem reads them only while _my_TabUseSelectedColors
        /// is true.
        /// </summary>
        private Font _my_TabSelectedFont;
        private Color _my_TabSelectedColor;
        private Color _my_TabSelectedColorBack;
        private bool _my_TabUseSelectedColors;
        #endregion

        #region "Properties"

        [Description("Font"), Category("xTabControl")]
        public Font _TabFont
        {
            get { return _my_TabFont; }
            set
            { 
                _my_TabFont = value;
                this.Invalidate();
            }
        }

        [Description("Color"), Category("xTabControl")]
        public Color _TabColor
        {
            get { return _my_TabColor; }
            set
            { 
                _my_TabColor = value;
                this.Invalidate();
            }
        }

        [Description("BackColor"), Category("xTabControl")]
        public Color _TabColorBack
        {
            get { return _my_TabColorBack; }
            set
            {
                _my_TabColorBack = value;
                this.Invalidate();
            }
        }

        [Description("Font"), Category("xTabControl")]
        public Font _TabSelectedFont
        {
            get { return _my_TabSelectedFont; }
            set
            {
                _my_TabSelectedFont = value;
                this.Invalidate();
            }
        }

        [Description("Color"), Category("xTabControl")]
        public Color _TabSelectedColor
        {
            get { return _my_TabSelectedColor; }
            set
            {
                _my_TabSelectedColor = value;
                this.Invalidate();
            }
        }

        [Description("BackColor"), Category("xTabControl")]
        public Color _TabSelectedColorBack
        {
            get { return _my_TabSelectedColorBack; }
            set
            {
                _my_TabSelectedColorBack = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// DefaultValue(false) matches the field's initial value, so the designer does not write
        /// this property out while it is false.
        /// </summary>
        [Description("Use Colors"), Category("xTabControl"), DefaultValue(false)]
        public bool _TabUseColors
        {
            get { return _my_TabUseColors; }
            set
            {
                _my_TabUseColors = value;
                this.Invalidate();
            }
        }

        [Description("Use Colors"), Category("xTabControl"), DefaultValue(false)]
        public bool _TabUseSelectedColors
        {
            get { return _my_TabUseSelectedColors; }
            set
            {
                _my_TabUseSelectedColors = value;
                this.Invalidate();
            }
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Owner-draw mode is what makes DrawItem fire for each tab, so the properties above have
        /// no visible effect until this has run.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.DrawItem += new DrawItemEventHandler(xTabControl_DrawItem);
        }

        private void xTabControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            // e.Index is the tab being painted, and GetTabRect returns its header bounds in the
            // control's coordinates.
            TabPage _myTabPage = this.TabPages[e.Index];
            Rectangle _myTabRect = this.GetTabRect(e.Index);

            SolidBrush _myTextBrush = null;
            SolidBrush _myBacktBrush = null;
            Font _myFont = null;

            StringFormat _mySF = new StringFormat();
            _mySF.Alignment = StringAlignment.Center;
            _mySF.LineAlignment = StringAlignment.Center;

            // The masked state is non-zero, and so true, only when the Selected flag is set.
            if (Convert.ToBoolean(e.State & DrawItemState.Selected))
            {
                // Draw a different background color, and don't paint a focus rectangle.
                if (_my_TabUseSelectedColors)
                {
                    // Each setting is applied only when supplied; a null font or an empty color
                    // leaves the variable null, so the fallback below takes over.
                    if (_my_TabSelectedFont != null)
                        _myFont = _my_TabSelectedFont;

                    if (!_my_TabSelectedColor.IsEmpty)
                        _myTextBrush = new SolidBrush(_my_TabSelectedColor);

                    if (!_my_TabSelectedColorBack.IsEmpty)
                        _myBacktBrush = new SolidBrush(_my_TabSelectedColorBack);
                }
            }
            else
            {
                if (_my_TabUseColors)
                {
                    if (_my_TabFont != null)
                        _myFont = _my_TabFont;

                    if (!_my_TabColor.IsEmpty)
                        _myTextBrush = new SolidBrush(_my_TabColor);

                    if (!_my_TabColorBack.IsEmpty)
                        _myBacktBrush = new SolidBrush(_my_TabColorBack);
                }
            }

            // Anything still unset gets a default. For example, an unselected tab with
            // _TabUseColors false is painted with its page's BackColor and ForeColor and the
            // event's font.
            if (_myBacktBrush == null)
                _myBacktBrush = new SolidBrush(_myTabPage.BackColor);

            if (_myTextBrush == null)
                _myTextBrush = new SolidBrush(_myTabPage.ForeColor);

            if (_myFont == null)
                _myFont = e.Font;

            // Vertical tabs are drawn by moving the origin to the tab's center, rotating, and
            // swapping width and height. Example: a tab at Left 0, Top 10, Width 20, Height 80
            // gives center (10,50) and the rectangle (-40,-10,80,20), so the text runs along the
            // long side.
            if (this.Alignment == TabAlignment.Left || this.Alignment == TabAlignment.Right)
            {
                float _myAngle = 90;
                // Left-edge tabs turn 270 degrees and right-edge tabs turn 90 degrees.
                if (this.Alignment == TabAlignment.Left)
                    _myAngle = 270;
                
                PointF _myPoint = new PointF(_myTabRect.Left + (_myTabRect.Width / 2), _myTabRect.Top + (_myTabRect.Height / 2));
                e.Graphics.TranslateTransform(_myPoint.X, _myPoint.Y);
                e.Graphics.RotateTransform(_myAngle);
                _myTabRect = new Rectangle(-(_myTabRect.Height / 2), -(_myTabRect.Width / 2), _myTabRect.Height, _myTabRect.Width);
            }

            e.Graphics.FillRectangle(_myBacktBrush, _myTabRect);
            e.Graphics.DrawString(_myTabPage.Text, _myFont, _myTextBrush, _myTabRect, _mySF);
            // Resetting the transform keeps the rotation from carrying over to later drawing on
            // the same Graphics. Both brushes were created in this method and are released here.
            // The font is not released because it belongs to a property or to the event.
            e.Graphics.ResetTransform();
            _myBacktBrush.Dispose();
            _myTextBrush.Dispose();
        }
        #endregion

        #region "Classes"

        /// <summary>
        /// Holds a foreground color, background color and bold flag. Each setter repaints the
        /// xTabControl passed to the constructor.
        /// </summary>
        public class xTab
        {
            private Color _myForeColor;
            private Color _myBackColor;
            private bool _myFontBold;

            private xTabControl _this_CP;
            
            public xTab(xTabControl this_CustomTabControl)
            {
                _this_CP = this_CustomTabControl;

                // The foreground starts red, while the background keeps the empty default.
                _myForeColor = Color.Red;
                _myFontBold = false;


                _myFontBold = false;
            }

            public Color ForeColor
            {
                get { return _myForeColor; }
                set { _myForeColor = value; _this_CP.Invalidate(); }
            }

            public Color BackColor
            {
                get { return _myBackColor; }
                set { _myBackColor = value; _this_CP.Invalidate(); }
            }

            public bool StyleBold
            {
                get { return _myFontBold; }
                set { _myFontBold = value; _this_CP.Invalidate(); }
            }

            /// <summary>
            /// Sets both colors back to an empty Color, whose IsEmpty is true, and repaints. The
            /// bold flag keeps its value.
            /// </summary>
            public void Clear()
            {
                _myForeColor = new Color();
                _myBackColor = new Color();
                _this_CP.Invalidate();
            }
        }
        #endregion
    }
}
