using System.Drawing.Drawing2D;
using System.Drawing;


namespace Telmetec.RoundedRectangles {
    ///**************************************************************************
    /// <summary>
    /// RoundedRectangle
    /// A class of static functions to draw rounded rectangels
    /// </summary>
    ///**************************************************************************
    public static class cls_RoundedRectangle {
        ///**************************************************************************
        /// <summary>
        /// An enumeration used to combine which corners are rounded.
        /// </summary>
        ///**************************************************************************
        // ReSharper disable once InconsistentNaming
        public enum RectangleCorners {
            None = 0, 
            TopLeft = 1, 
            TopRight = 2, 
            BottomLeft = 4, 
            BottomRight = 8, 
            Top = TopLeft | TopRight, 
            Bottom = BottomLeft | BottomRight, 
            Left = TopLeft | BottomLeft, 
            Right = TopRight | BottomRight, 
            All = Top | Bottom
        }

        ///**************************************************************************
        /// <summary>
        /// Draw a Rounded Rectangle which sizes to the pen
        /// </summary>
        /// <param name="gfx">The graphics object to draw to</param>
        /// <param name="Bounds">The rectangle to modify</param>
        /// <param name="CornerRadius">The diameter of the rounded corners</param>
        /// <param name="DrawPen">The pen to draw the line with</param>
        /// <param name="brush">The brush to fill the rectangle with</param>
        /// <param name="corners">Which corners to round</param>
        /// <returns></returns>
        /// <remarks></remarks>
        ///**************************************************************************

        public static GraphicsPath DrawRoundedRectangle(Graphics gfx, Rectangle Bounds,
            ref int CornerRadius, Pen DrawPen, Brush brush,
            RectangleCorners corners = RectangleCorners.All) {
            var oGraphics = new GraphicsPath();

            DrawPen.StartCap = LineCap.Round;
            DrawPen.EndCap = DrawPen.StartCap;

            //Adjust rectangle location
            if (DrawPen.Width > 1) {
                int iLen = (int) System.Math.Ceiling((double) DrawPen.Width);
                int iDia = iLen;
                int iBuf = 0;

                if (iLen > 1) {
                    iBuf = 1;
                } //if

                iLen = iDia/2;

                Bounds = new Rectangle(Bounds.X + iLen,
                    Bounds.Y + iLen,
                    Bounds.Width - iDia + iBuf,
                    Bounds.Height - iDia + iBuf);
            }

            //Draw rectangle           
            oGraphics.StartFigure();

            if (CornerRadius == 0) {
                //Regular rectangle
                oGraphics.AddLine(Bounds.X, Bounds.Y, Bounds.X + Bounds.Width, Bounds.Y);
                oGraphics.AddLine(Bounds.X + Bounds.Width, Bounds.Y,
                    Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height);
                oGraphics.AddLine(Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height,
                    Bounds.X, Bounds.Y + Bounds.Height);
                oGraphics.AddLine(Bounds.X, Bounds.Y + Bounds.Height, Bounds.X, Bounds.Y);
            }
            else {
                if (CornerRadius > Bounds.Height) {
                    CornerRadius = Bounds.Height;
                } //if

                if (CornerRadius > Bounds.Width) {
                    CornerRadius = Bounds.Width;
                } //if

                int iBuf = CornerRadius / 2;

                //***Left side***
                //Top left corner
                if ((corners & RectangleCorners.TopLeft) == RectangleCorners.TopLeft) {
                    oGraphics.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                }
                else {
                    oGraphics.AddLine(Bounds.X, Bounds.Y + iBuf, Bounds.X, Bounds.Y);
                    oGraphics.AddLine(Bounds.X, Bounds.Y, Bounds.X + iBuf, Bounds.Y);
                }

                //***Top side***
                //Top right corner for top right side
                if ((corners & RectangleCorners.TopRight) == RectangleCorners.TopRight) {
                    oGraphics.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y,
                        CornerRadius, CornerRadius, 270, 90);
                }
                else {
                    oGraphics.AddLine(Bounds.X + Bounds.Width - iBuf, Bounds.Y,
                        Bounds.X + Bounds.Width, Bounds.Y);

                    oGraphics.AddLine(Bounds.X + Bounds.Width, Bounds.Y,
                        Bounds.X + Bounds.Width, Bounds.Y + iBuf);
                } //if

                //***Right side***
                //Bottom right corner for bottom right side
                if ((corners & RectangleCorners.BottomRight) == RectangleCorners.BottomRight) {
                    oGraphics.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius,
                        CornerRadius, CornerRadius, 0, 90);
                }
                else {
                    oGraphics.AddLine(Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height - iBuf,
                        Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height);
                    oGraphics.AddLine(Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height,
                        Bounds.X + Bounds.Width - iBuf, Bounds.Y + Bounds.Height);
                } //if

                //***Bottom side***
                //Left corner for Bottom left side
                if ((corners & RectangleCorners.BottomLeft) == RectangleCorners.BottomLeft) {
                    oGraphics.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, 
                        CornerRadius, CornerRadius, 90, 90);
                }
                else {
                    oGraphics.AddLine(Bounds.X + iBuf, Bounds.Y + Bounds.Height,
                        Bounds.X, Bounds.Y + Bounds.Height);
                    oGraphics.AddLine(Bounds.X, Bounds.Y + Bounds.Height, 
                        Bounds.X, Bounds.Y + Bounds.Height - iBuf);
                } //if
            }

            oGraphics.CloseAllFigures();

            //Fill the result if required
            if (brush != null) {
                gfx.FillPath(brush, oGraphics);
            } //if

            //if line is 0 make the line the same color as the fill
            if (DrawPen.Width == 0 || DrawPen.Color.IsEmpty) {
                DrawPen = new Pen(brush, 1);
            } //if

            //Always draw the path even if we don't want to fill it
            gfx.DrawPath(DrawPen, oGraphics);

            return oGraphics; //don't forget to dispose of this
        } //End Function


        ///**************************************************************************
        /// <summary>
        /// Overloaded function which lets the caller us a color to draw the rectangle
        /// </summary>
        /// <param name="gfx">The graphics object to draw to</param>
        /// <param name="Bounds">The rectangle to modify</param>
        /// <param name="CornerRadius">The diameter of the rounded corners</param>
        /// <param name="DrawPen">The pen to draw the line with</param>
        /// <param name="FillColor">The color to fill with</param>
        /// <param name="corners">Which corners to round</param>
        /// <remarks></remarks>
        ///**************************************************************************
        public static void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds,
            ref int CornerRadius, Pen DrawPen, Color FillColor,
            RectangleCorners corners = RectangleCorners.All)
        {
            DrawRoundedRectangle(gfx, Bounds, ref CornerRadius, DrawPen,
                new SolidBrush(FillColor), corners);
        } //End Sub
    } //End Class
}
