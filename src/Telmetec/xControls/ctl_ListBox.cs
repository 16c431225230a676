/*
 * An owner-drawn list box whose rows are STRUCT_Item values holding up to three text parts, each
 * with its own font and colour. MeasureItem gives a row the sum of the measured heights of its
 * non-blank parts plus 5 pixels. DrawItem paints a gradient rounded-rectangle background chosen by
 * the selected and focus states, then stacks the same non-blank parts down from the row's top. The
 * two handlers must skip and measure the parts the same way, or text spills out of its row.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Telmetec.xControls {
    public class ctl_ListBox : ListBox {

        /// <summary>
        /// One line of a row; text that is null, empty or only whitespace is skipped in both
        /// handlers, and its font and colour are then not used.
        /// </summary>
        public struct STRUCT_Data {
            public string text;
            public Font font;
            public Color color;
        }
        /// <summary>
        /// Rows are added to Items as boxed instances of this struct; Tag travels with the row but
        /// is not read here.
        /// </summary>
        public struct STRUCT_Item {
            public STRUCT_Data Text;
            public STRUCT_Data Info;
            public STRUCT_Data Comment;
            public string Tag;
        }

        public ctl_ListBox() {
            // set before any row is added: Mono measures a row when it is added
            DrawMode = DrawMode.OwnerDrawVariable;
            DrawItem += new DrawItemEventHandler(ctl_ListBox_DrawItem);
            MeasureItem += new MeasureItemEventHandler(ctl_ListBox_MeasureItem);
        }
        protected override void OnCreateControl() {
            base.OnCreateControl();

        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
        }
        private void ctl_ListBox_DrawItem(object sender, DrawItemEventArgs e) {
            STRUCT_Item stItem = new STRUCT_Item();
            try {
                // Index is -1 when the list has no rows, and Items[-1] throws, so the catch also
                // covers that case; a row of another type fails the cast and is left unpainted.
                stItem = (STRUCT_Item)Items[e.Index];
            } catch (Exception) { return; }
            Rectangle rect = new Rectangle();
            rect = e.Bounds;
            // Shrinking the rectangle keeps the outline drawn around it inside the row's bounds,
            // leaving a small gap before the next row.
            rect.Width -= 1;
            rect.Height -= 2;
            // Selected rows get a top-to-bottom gradient between the two colours, a corner value
            // of 10, and a red outline when they also have focus or light grey otherwise.
            if (Telmetec.Flags.cls_Flags.IsSet<DrawItemState>(e.State, DrawItemState.Selected)) {
                Color colorFill = Color.FromArgb(255, 255, 220);
                Color colorBorder = Color.FromArgb(247, 192, 91);
                Brush brush = new LinearGradientBrush(rect, colorFill, colorBorder, 90F);
                int refValue = 10;
                if (Telmetec.Flags.cls_Flags.IsSet<DrawItemState>(e.State, DrawItemState.Focus)) {
                    Telmetec.RoundedRectangles.cls_RoundedRectangle.DrawRoundedRectangle(e.Graphics, rect, ref refValue, new Pen(Color.Red, 1), brush, Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.All);
                } else {
                    Telmetec.RoundedRectangles.cls_RoundedRectangle.DrawRoundedRectangle(e.Graphics, rect, ref refValue, new Pen(Color.LightGray, 1), brush, Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.All);
                }
            } else {
                Color colorFill = Color.FromArgb(234, 240, 207);
                Color colorBorder = Color.FromArgb(178, 193, 140);
                colorBorder = Color.WhiteSmoke;
                colorFill = ControlPaint.Light(colorBorder, 1.5f);
                // Unselected rows shade from a lightened WhiteSmoke at the top to WhiteSmoke at
                // the bottom, with a corner value of 0.
                Brush brush = new LinearGradientBrush(rect, colorFill, colorBorder, 90F);
                int refValue = 0;
                if (Telmetec.Flags.cls_Flags.IsSet<DrawItemState>(e.State, DrawItemState.Focus)) {
                    Telmetec.RoundedRectangles.cls_RoundedRectangle.DrawRoundedRectangle(e.Graphics, rect, ref refValue, new Pen(Color.Black, 1), brush, Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.All);
                } else {
                    Telmetec.RoundedRectangles.cls_RoundedRectangle.DrawRoundedRectangle(e.Graphics, rect, ref refValue, new Pen(Color.LightGray, 1), brush, Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.All);
                }
            }

            SizeF size;
            int textHeight = 0;
            int infoHeight = 0;
            int commentHeight = 0;

            int x, y;
            Rectangle bounds = e.Bounds;
            // Text starts 5 pixels in from the row's left edge and at its top; each part drawn
            // moves y down by its measured height.
            x = bounds.X + 5;
            y = e.Bounds.Y;
            if (!string.IsNullOrWhiteSpace(stItem.Text.text)) {
                size = System.Windows.Forms.TextRenderer.MeasureText(stItem.Text.text, stItem.Text.font);
                textHeight = (int)Math.Ceiling(size.Height);
                e.Graphics.DrawString(stItem.Text.text, stItem.Text.font, new SolidBrush(stItem.Text.color), x, y);
                y += textHeight;
                // Info and Comment are indented a further 5 pixels only when Text was drawn: with
                // Text 15 pixels high at X,Y, Info goes to X+10,Y+15, but with Text blank it goes
                // to X+5,Y.
                x += 5;
            }

            if (!string.IsNullOrWhiteSpace(stItem.Info.text)) {
                size = System.Windows.Forms.TextRenderer.MeasureText(stItem.Info.text, stItem.Info.font);
                infoHeight = (int)Math.Ceiling(size.Height);
                e.Graphics.DrawString(stItem.Info.text, stItem.Info.font, new SolidBrush(stItem.Info.color), x, y);
                y += infoHeight;
            }

            if (!string.IsNullOrWhiteSpace(stItem.Comment.text)) {
                size = System.Windows.Forms.TextRenderer.MeasureText(stItem.Comment.text, stItem.Comment.font);
                commentHeight = (int)Math.Ceiling(size.Height);
                e.Graphics.DrawString(stItem.Comment.text, stItem.Comment.font, new SolidBrush(stItem.Comment.color), x, y);
                y += commentHeight;
            }
        }
        /// <summary>
        /// Uses the same blank tests and measurements as DrawItem: Text 15 and Info 13 pixels high
        /// with a blank Comment give 15+13+5 = 33. If the row can't be read, ItemHeight is left as
        /// the event supplied it.
        /// </summary>
        private void ctl_ListBox_MeasureItem(object sender, MeasureItemEventArgs e) {
            STRUCT_Item stItem = new STRUCT_Item();
            try {
                stItem = (STRUCT_Item)Items[e.Index];
            } catch (Exception) { return; }

            SizeF size;
            int textHeight = 0;
            if (!string.IsNullOrWhiteSpace(stItem.Text.text)) {
                size = System.Windows.Forms.TextRenderer.MeasureText(stItem.Text.text, stItem.Text.font);
                textHeight += (int)Math.Ceiling(size.Height);
            }
            if (!string.IsNullOrWhiteSpace(stItem.Info.text)) {
                size = System.Windows.Forms.TextRenderer.MeasureText(stItem.Info.text, stItem.Info.font);
                textHeight += (int)Math.Ceiling(size.Height);
            }
            if (!string.IsNullOrWhiteSpace(stItem.Comment.text)) {
                size = System.Windows.Forms.TextRenderer.MeasureText(stItem.Comment.text, stItem.Comment.font);
                textHeight += (int)Math.Ceiling(size.Height);
            }
            e.ItemHeight = (int)(textHeight + 5);
        }

        /// <summary>
        /// Counts carriage-return line-feed pairs plus one: one pair gives 2 and an empty string
        /// gives 1; a bare line feed is not counted, and null text throws.
        /// </summary>
        private int GetLinesNumber(string text) {
            int nLines = 1;
            int offset = 0;
            while ((offset = text.IndexOf("\r\n", offset)) != -1) {
                nLines++;
                offset += 2;
            }
            return nLines;
        }

    }

}
