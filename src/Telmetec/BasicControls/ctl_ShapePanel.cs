/*
 * A Windows Forms panel that paints its own outline, fill, image and caption instead of relying on
 * the standard panel look. Every public property writes its backing field and calls Invalidate, so
 * any change triggers a repaint. On each repaint, OnPaint builds a pen and a brush, works out the
 * rounded-corner flags and draws the shape. After that it draws the image and then the text, so
 * the text always lands on top. The pen is disposed inside Paint_ShapeLine and the brush by
 * OnPaint, so neither outlives a single paint.
 */
using System;
namespace Telmetec.CustomControls
{
	/// <summary>
	/// Properties carry a leading underscore and live in the "Shape Panel" designer category, apart
	/// from the inherited panel properties.
	/// </summary>
	public class ctl_ShapePanel : System.Windows.Forms.Panel
	{
		/// <summary>
		/// None skips the outline and fill but still paints the image and text. FullShape draws a
		/// rounded rectangle with both the pen and the brush. Each Line value draws one edge with
		/// the pen only, and the brush is ignored.
		/// </summary>
		public enum ENUM_TypeShape
		{
			None = 0,
			FullShape,
			LineTop,
			LineLeft,
			LineRight,
			LineBottom
		}
		/// <summary>
		/// Zoom scales the image by _ImageSizeZoom percent and then shrinks it until it fits. Fit
		/// grows the image in 1% steps up to _ImageSizeFit percent of the padded area.
		/// </summary>
		public enum ENUM_SizeMode
		{
			Zoom = 0,
			Fit
		}
		/// <summary>
		/// Passed by ref to DrawRoundedRectangle only through a local copy, so the call can never
		/// change this stored value.
		/// </summary>
		private int _my_CornerRadius = 20;
		private System.Drawing.Color _my_BorderColor = System.Drawing.Color.Black;
		private int _my_BorderWidth;
		/// <summary>
		/// Rebuilt from the four corner booleans on every paint before use, so this initial value
		/// is never what gets drawn.
		/// </summary>
		private Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners _my_Corners = Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.All;
		private bool _my_CornerIsTopLeft = true;
		private bool _my_CornerIsTopRight = true;
		private bool _my_CornerIsBottomRight = true;
		private bool _my_CornerIsBottomLeft = true;
		private System.Drawing.Color _my_BackColor;
		private System.Drawing.Color _my_BackColorGradient;
		private bool _my_BackColorUseGradient;
		private System.Drawing.Drawing2D.LinearGradientMode _my_GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
		/// <summary>
		/// Passed straight to ControlPaint.Light and ControlPaint.Dark when the gradient colours
		/// are derived automatically.
		/// </summary>
		private float _my_GradientAdjustIndexLight = 0.5f;
		private float _my_GradientAdjustIndexDark = 0.5f;
		private bool _my_GradientUseAutoColor = true;
		private ctl_ShapePanel.ENUM_TypeShape _my_ShapeType = ctl_ShapePanel.ENUM_TypeShape.FullShape;
		private System.Drawing.Image _my_Image;
		private ctl_ShapePanel.ENUM_SizeMode _my_ImageSizeMode;
		private System.Drawing.ContentAlignment _my_ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
		/// <summary>
		/// A percentage; setting it through the property only stops it going below zero.
		/// </summary>
		private int _my_ImageZoom = 100;
		/// <summary>
		/// A percentage that the property keeps between 0 and 100.
		/// </summary>
		private int _my_ImageFit = 100;
		private int _my_ImagePadding;
		private string _my_Text;
		private System.Drawing.ContentAlignment _my_TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		private System.Drawing.Color _my_TextColor;
		/// <summary>
		/// Starts as the inherited control font, assigned in the constructor.
		/// </summary>
		private System.Drawing.Font _my_TextFont;
		private int _my_TextPadding;
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("BackColor of the shape")]
		public System.Drawing.Color _BackColor
		{
			get
			{
				return this._my_BackColor;
			}
			set
			{
				this._my_BackColor = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Gradient BackColor of the shape")]
		public System.Drawing.Color _BackColorGradient
		{
			get
			{
				return this._my_BackColorGradient;
			}
			set
			{
				this._my_BackColorGradient = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Description("Used Gradient BackColor for the shape"), System.ComponentModel.Category("Shape Panel"), System.ComponentModel.DefaultValue(false)]
		public bool _BackColorUseGradient
		{
			get
			{
				return this._my_BackColorUseGradient;
			}
			set
			{
				this._my_BackColorUseGradient = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Description("BorderColor of the shape"), System.ComponentModel.Category("Shape Panel")]
		public System.Drawing.Color _BorderColor
		{
			get
			{
				return this._my_BorderColor;
			}
			set
			{
				this._my_BorderColor = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Negative widths are stored as 0, and a width of 0 makes Paint_Border return a pen with
		/// the default colour.
		/// </summary>
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Width of the Border"), System.ComponentModel.DefaultValue(0)]
		public int _BorderWidth
		{
			get
			{
				return this._my_BorderWidth;
			}
			set
			{
				this._my_BorderWidth = value;
				if (this._my_BorderWidth < 0)
				{
					this._my_BorderWidth = 0;
				}
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Corners of the shape"), System.ComponentModel.DefaultValue(true)]
		public bool _CornerIsTopLeft
		{
			get
			{
				return this._my_CornerIsTopLeft;
			}
			set
			{
				this._my_CornerIsTopLeft = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Corners of the shape"), System.ComponentModel.DefaultValue(true)]
		public bool _CornerIsTopRight
		{
			get
			{
				return this._my_CornerIsTopRight;
			}
			set
			{
				this._my_CornerIsTopRight = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Corners of the shape"), System.ComponentModel.DefaultValue(true)]
		public bool _CornerIsBottomLeft
		{
			get
			{
				return this._my_CornerIsBottomLeft;
			}
			set
			{
				this._my_CornerIsBottomLeft = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Corners of the shape"), System.ComponentModel.DefaultValue(true)]
		public bool _CornerIsBottomRight
		{
			get
			{
				return this._my_CornerIsBottomRight;
			}
			set
			{
				this._my_CornerIsBottomRight = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// No range check, so whatever value is set is handed unchanged to the rounded-rectangle
		/// drawing.
		/// </summary>
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("CornerRadius"), System.ComponentModel.DefaultValue(20)]
		public int _CornerRadius
		{
			get
			{
				return this._my_CornerRadius;
			}
			set
			{
				this._my_CornerRadius = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// The sign picks the helper: a negative value goes to ControlPaint.Light and zero or
		/// positive goes to ControlPaint.Dark.
		/// </summary>
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Index (float) dark gradient backColor for the shape")]
		public float _GradientAdjustIndexDark
		{
			get
			{
				return this._my_GradientAdjustIndexDark;
			}
			set
			{
				this._my_GradientAdjustIndexDark = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Index (float) light gradient backColor for the shape")]
		public float _GradientAdjustIndexLight
		{
			get
			{
				return this._my_GradientAdjustIndexLight;
			}
			set
			{
				this._my_GradientAdjustIndexLight = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// When true, both gradient colours are derived from _BackColor, and _BackColorGradient is
		/// ignored even if it is set.
		/// </summary>
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Calculate the color of the gradient backcolor"), System.ComponentModel.DefaultValue(true)]
		public bool _GradientUseAutoColor
		{
			get
			{
				return this._my_GradientUseAutoColor;
			}
			set
			{
				this._my_GradientUseAutoColor = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Gradient mode of the Shape"), System.ComponentModel.DefaultValue(System.Drawing.Drawing2D.LinearGradientMode.Vertical)]
		public System.Drawing.Drawing2D.LinearGradientMode _GradientMode
		{
			get
			{
				return this._my_GradientMode;
			}
			set
			{
				this._my_GradientMode = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Whatever image is held when the panel is disposed is disposed along with it.
		/// </summary>
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Background image")]
		public System.Drawing.Image _Image
		{
			get
			{
				return this._my_Image;
			}
			set
			{
				this._my_Image = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Image align"), System.ComponentModel.DefaultValue(System.Drawing.ContentAlignment.MiddleCenter)]
		public System.Drawing.ContentAlignment _ImageAlign
		{
			get
			{
				return this._my_ImageAlign;
			}
			set
			{
				this._my_ImageAlign = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Used twice in Paint_Image: it shrinks the target area on each side and it offsets the
		/// anchored edge when the image is aligned.
		/// </summary>
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Image padding"), System.ComponentModel.DefaultValue(0)]
		public int _ImagePadding
		{
			get
			{
				return this._my_ImagePadding;
			}
			set
			{
				this._my_ImagePadding = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Only read in Fit mode, and clamped to 0..100 because it is a share of the padded area.
		/// </summary>
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Image zoom"), System.ComponentModel.DefaultValue(100)]
		public int _ImageSizeFit
		{
			get
			{
				return this._my_ImageFit;
			}
			set
			{
				this._my_ImageFit = value;
				if (this._my_ImageFit < 0)
				{
					this._my_ImageFit = 0;
				}
				else
				{
					if (this._my_ImageFit > 100)
					{
						this._my_ImageFit = 100;
					}
				}
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Image size mode"), System.ComponentModel.DefaultValue(ctl_ShapePanel.ENUM_SizeMode.Zoom)]
		public ctl_ShapePanel.ENUM_SizeMode _ImageSizeMode
		{
			get
			{
				return this._my_ImageSizeMode;
			}
			set
			{
				this._my_ImageSizeMode = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Only read in Zoom mode; there is no upper bound because the painting step shrinks the
		/// image that overflows the panel.
		/// </summary>
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Image zoom"), System.ComponentModel.DefaultValue(100)]
		public int _ImageSizeZoom
		{
			get
			{
				return this._my_ImageZoom;
			}
			set
			{
				this._my_ImageZoom = value;
				if (this._my_ImageZoom < 0)
				{
					this._my_ImageZoom = 0;
				}
				this.Invalidate();
			}
		}
		/// <summary>
		/// Null, empty or whitespace-only text paints nothing.
		/// </summary>
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Text of the Shape"), System.ComponentModel.DefaultValue("")]
		public string _Text
		{
			get
			{
				return this._my_Text;
			}
			set
			{
				this._my_Text = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Align text of the Shape"), System.ComponentModel.DefaultValue(System.Drawing.ContentAlignment.MiddleCenter)]
		public System.Drawing.ContentAlignment _TextAlign
		{
			get
			{
				return this._my_TextAlign;
			}
			set
			{
				this._my_TextAlign = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Font color used for the Text of the Shape")]
		public System.Drawing.Color _TextColor
		{
			get
			{
				return this._my_TextColor;
			}
			set
			{
				this._my_TextColor = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Moves the text anchor inward from the aligned edges; MiddleCenter ignores it.
		/// </summary>
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Pixel used to adjust text poition"), System.ComponentModel.DefaultValue(0)]
		public int _TextPadding
		{
			get
			{
				return this._my_TextPadding;
			}
			set
			{
				this._my_TextPadding = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Font used for the Text of the Shape")]
		public System.Drawing.Font _TextFont
		{
			get
			{
				return this._my_TextFont;
			}
			set
			{
				this._my_TextFont = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Category("Shape Panel"), System.ComponentModel.Description("Type of the Shape"), System.ComponentModel.DefaultValue(ctl_ShapePanel.ENUM_TypeShape.FullShape)]
		public ctl_ShapePanel.ENUM_TypeShape _ShapeType
		{
			get
			{
				return this._my_ShapeType;
			}
			set
			{
				this._my_ShapeType = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Drops the panel border and makes the base background transparent so only the custom
		/// painting shows.
		/// </summary>
		public ctl_ShapePanel()
		{
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this._TextFont = base.Font;
		}
		/// <summary>
		/// BorderStyle and BackColor are forced back on every paint, so any values set from outside
		/// are undone at the next repaint.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.BackColor = System.Drawing.Color.Transparent;
			base.OnPaint(e);
			System.Drawing.Rectangle clientRectangle = base.ClientRectangle;
			if (this._my_ShapeType != ctl_ShapePanel.ENUM_TypeShape.None)
			{
				// Shrinks the rectangle so Right and Bottom land on the last visible pixel. For a
				// 100x50 client area, r.Right is 99 and r.Bottom is 49, so edge lines are not
				// clipped. The image and text then lay out against this smaller size too.
				clientRectangle.Width--;
				clientRectangle.Height--;
				System.Drawing.Pen p = this.Paint_Border(e);
				System.Drawing.Brush brush = this.Paint_Gradient_Backcolor(e, clientRectangle);
				// Must run before Paint_ShapeLine, which reads _my_Corners rather than taking the
				// flags as an argument.
				this._my_Corners = this.Get_Corners();
				this.Paint_ShapeLine(e, p, brush, clientRectangle);
				brush.Dispose();
			}
			// Runs even when the shape type is None, and then uses the full, unshrunk client
			// rectangle.
			this.Paint_Image(e, clientRectangle);
			this.Paint_Text(e, clientRectangle);
		}
		/// <summary>
		/// Disposes the held image whatever the disposing flag is, before the base panel cleans up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (this._my_Image != null)
			{
				this._my_Image.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Returns a new pen that the caller owns. A zero width gets the default colour, and an
		/// empty border colour falls back to black.
		/// </summary>
		private System.Drawing.Pen Paint_Border(System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Pen result;
			if (this._my_BorderWidth == 0)
			{
				result = new System.Drawing.Pen(default(System.Drawing.Color), (float)this._my_BorderWidth);
			}
			else
			{
				if (this._my_BorderColor.IsEmpty)
				{
					result = new System.Drawing.Pen(System.Drawing.Color.Black, (float)this._my_BorderWidth);
				}
				else
				{
					result = new System.Drawing.Pen(this._my_BorderColor, (float)this._my_BorderWidth);
				}
			}
			return result;
		}
		/// <summary>
		/// Returns a new brush that the caller must dispose. It is solid unless gradients are on,
		/// and a gradient brush spans the whole rectangle r.
		/// </summary>
		private System.Drawing.Brush Paint_Gradient_Backcolor(System.Windows.Forms.PaintEventArgs e, System.Drawing.Rectangle r)
		{
			System.Drawing.Brush result;
			if (!this._my_BackColorUseGradient)
			{
				result = new System.Drawing.SolidBrush(this._my_BackColor);
			}
			else
			{
				System.Drawing.Color color;
				System.Drawing.Color color2;
				// Auto mode applies when no gradient colour was chosen or when auto colour is
				// requested. With both indices at 0.5, the colours are Light(back, 0.5) and
				// Dark(back, 0.5). With the dark index at -0.3, the second colour comes from
				// Light(back, -0.3).
				if (this._my_BackColorGradient.IsEmpty || this._my_GradientUseAutoColor)
				{
					color = System.Windows.Forms.ControlPaint.Light(this._my_BackColor, this._my_GradientAdjustIndexLight);
					if (this._my_GradientAdjustIndexDark < 0f)
					{
						color2 = System.Windows.Forms.ControlPaint.Light(this._my_BackColor, this._my_GradientAdjustIndexDark);
					}
					else
					{
						color2 = System.Windows.Forms.ControlPaint.Dark(this._my_BackColor, this._my_GradientAdjustIndexDark);
					}
				}
				else
				{
					color = this._my_BackColor;
					color2 = this._my_BackColorGradient;
				}
				// LinearGradientBrush throws when the rectangle has zero width or height, which
				// here happens with a client area one pixel wide or high.
				result = new System.Drawing.Drawing2D.LinearGradientBrush(r, color, color2, this._my_GradientMode);
			}
			return result;
		}
		/// <summary>
		/// Combines one flag per enabled corner; if all four booleans are false, the result is
		/// None.
		/// </summary>
		private Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners Get_Corners()
		{
			Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners rectangleCorners = Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.None;
			if (this._my_CornerIsTopLeft)
			{
				rectangleCorners |= Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.TopLeft;
			}
			if (this._my_CornerIsTopRight)
			{
				rectangleCorners |= Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.TopRight;
			}
			if (this._my_CornerIsBottomRight)
			{
				rectangleCorners |= Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.BottomRight;
			}
			if (this._my_CornerIsBottomLeft)
			{
				rectangleCorners |= Telmetec.RoundedRectangles.cls_RoundedRectangle.RectangleCorners.BottomLeft;
			}
			return rectangleCorners;
		}
		/// <summary>
		/// Takes ownership of the pen and disposes it at the end, so the caller must not use it
		/// afterwards; the brush stays with the caller.
		/// </summary>
		private void Paint_ShapeLine(System.Windows.Forms.PaintEventArgs e, System.Drawing.Pen p, System.Drawing.Brush br, System.Drawing.Rectangle r)
		{
			switch (this._my_ShapeType)
			{
			case ctl_ShapePanel.ENUM_TypeShape.FullShape:
				// Local copy so that the by-ref parameter cannot overwrite _my_CornerRadius.
				int cornerRadius = this._my_CornerRadius;
				Telmetec.RoundedRectangles.cls_RoundedRectangle.DrawRoundedRectangle(e.Graphics, r, ref cornerRadius, p, br, this._my_Corners);
				break;
			case ctl_ShapePanel.ENUM_TypeShape.LineLeft:
				e.Graphics.DrawLine(p, r.X, r.Y, r.X, r.Bottom);
				break;
			case ctl_ShapePanel.ENUM_TypeShape.LineTop:
				e.Graphics.DrawLine(p, r.X, r.Y, r.Right, r.Y);
				break;
			case ctl_ShapePanel.ENUM_TypeShape.LineRight:
				e.Graphics.DrawLine(p, r.Right, r.Y, r.Right, r.Bottom);
				break;
			case ctl_ShapePanel.ENUM_TypeShape.LineBottom:
				e.Graphics.DrawLine(p, r.X, r.Bottom, r.Right, r.Bottom);
				break;
			}
			p.Dispose();
		}
		/// <summary>
		/// Works out a size from the chosen size mode, places it by _ImageAlign within r and draws
		/// the image scaled to that size. The image is skipped when none is set.
		/// </summary>
		private void Paint_Image(System.Windows.Forms.PaintEventArgs e, System.Drawing.Rectangle r)
		{
			if (this._my_Image != null)
			{
				int y = this._my_ImagePadding;
				int x = this._my_ImagePadding;
				// The padded target area; Fit mode measures against it, while Zoom mode and the
				// alignment measure against r directly.
				int width = r.Width - 2 * this._my_ImagePadding;
				int height = r.Height - 2 * this._my_ImagePadding;
				System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(x, y, width, height);
				int imageTop = 0;
				int imageLeft = 0;
				// Default size used only when neither size mode matches.
				int imageWidth = this._my_Image.Width - this._my_ImagePadding;
				int imageHeight = this._my_Image.Height - this._my_ImagePadding;
				ctl_ShapePanel.ENUM_SizeMode my_ImageSizeMode = this._my_ImageSizeMode;
				if (my_ImageSizeMode != ctl_ShapePanel.ENUM_SizeMode.Zoom)
				{
					if (my_ImageSizeMode == ctl_ShapePanel.ENUM_SizeMode.Fit)
					{
						// Fit example: a padded area of 200x100 with fit 50 gives a limit of
						// 100x50. For a 400x100 image the loop stops at 25%, where the width
						// reaches 100, giving 100x25. A fit of 0 or an empty padded area leaves
						// the size at 0x0.
						int my_ImageFit = this._my_ImageFit;
						int maxWidth = rectangle.Width * my_ImageFit / 100;
						int maxHeight = rectangle.Height * my_ImageFit / 100;
						imageWidth = 0;
						imageHeight = 0;
						my_ImageFit = 0;
						// Stops as soon as either dimension reaches its limit, so the aspect ratio
						// holds and the larger side just touches its bound.
						while (imageWidth < maxWidth && imageHeight < maxHeight)
						{
							my_ImageFit++;
							try
							{
								imageWidth = this._my_Image.Width * my_ImageFit / 100;
								imageHeight = this._my_Image.Height * my_ImageFit / 100;
							}
							catch (System.Exception)
							{
								// On an exception, falls back to the image size less the padding
								// and leaves the loop.
								imageWidth = this._my_Image.Width - this._my_ImagePadding;
								imageHeight = this._my_Image.Height - this._my_ImagePadding;
								break;
							}
						}
					}
				}
				else
				{
					// Zoom example: a 400x200 image at zoom 100 in a 199x99 r with no padding. The
					// image starts at 400x200, and the loop lowers the zoom to 49, giving 196x98.
					int zoom = this._my_ImageZoom;
					try
					{
						imageWidth = this._my_Image.Width * zoom / 100;
						imageHeight = this._my_Image.Height * zoom / 100;
					}
					catch (System.Exception)
					{
						imageWidth = this._my_Image.Width;
						imageHeight = this._my_Image.Height;
					}
					// The bound subtracts the padding once from r, unlike the padded area in Fit
					// mode, which subtracts it from both sides.
					while (imageWidth > r.Width - this._my_ImagePadding || imageHeight > r.Height - this._my_ImagePadding)
					{
						zoom--;
						try
						{
							imageWidth = this._my_Image.Width * zoom / 100;
							imageHeight = this._my_Image.Height * zoom / 100;
							continue;
						}
						catch (System.Exception)
						{
							// On an exception, falls back to the image size less the padding and
							// stops shrinking.
							imageWidth = this._my_Image.Width - this._my_ImagePadding;
							imageHeight = this._my_Image.Height - this._my_ImagePadding;
						}
						break;
					}
				}
				// Offsets are measured from the origin of r. The anchored edges keep the padding
				// as a gap, while centred axes split the leftover space evenly and ignore the
				// padding.
				switch (this._my_ImageAlign)
				{
				case System.Drawing.ContentAlignment.BottomCenter:
					imageTop = r.Height - imageHeight - this._my_ImagePadding;
					imageLeft = (r.Width - imageWidth) / 2;
					break;
				case System.Drawing.ContentAlignment.BottomLeft:
					imageTop = r.Height - imageHeight - this._my_ImagePadding;
					imageLeft = this._my_ImagePadding;
					break;
				case System.Drawing.ContentAlignment.BottomRight:
					imageTop = r.Height - imageHeight - this._my_ImagePadding;
					imageLeft = r.Width - imageWidth - this._my_ImagePadding;
					break;
				case System.Drawing.ContentAlignment.MiddleCenter:
					imageTop = (r.Height - imageHeight) / 2;
					imageLeft = (r.Width - imageWidth) / 2;
					break;
				case System.Drawing.ContentAlignment.MiddleLeft:
					imageTop = (r.Height - imageHeight) / 2;
					imageLeft = this._my_ImagePadding;
					break;
				case System.Drawing.ContentAlignment.MiddleRight:
					imageTop = (r.Height - imageHeight) / 2;
					imageLeft = r.Width - imageWidth - this._my_ImagePadding;
					break;
				case System.Drawing.ContentAlignment.TopCenter:
					imageTop = this._my_ImagePadding;
					imageLeft = (r.Width - imageWidth) / 2;
					break;
				case System.Drawing.ContentAlignment.TopLeft:
					imageTop = this._my_ImagePadding;
					imageLeft = this._my_ImagePadding;
					break;
				case System.Drawing.ContentAlignment.TopRight:
					imageTop = this._my_ImagePadding;
					imageLeft = r.Width - imageWidth - this._my_ImagePadding;
					break;
				}
				// Draws the image stretched to the computed width and height, whatever its native
				// size is.
				e.Graphics.DrawImage(this._my_Image, imageLeft, imageTop, imageWidth, imageHeight);
			}
		}
		/// <summary>
		/// Picks an anchor point and a StringFormat for each alignment, so the text's matching edge
		/// or centre sits on that point. For example, BottomRight in a 99x49 r with padding 4
		/// anchors at (95, 45), and Far/Far alignment makes the text end there.
		/// </summary>
		private void Paint_Text(System.Windows.Forms.PaintEventArgs e, System.Drawing.Rectangle r)
		{
			// Null or whitespace text skips all layout and drawing.
			if (!string.IsNullOrWhiteSpace(this._my_Text))
			{
				int textY = 0;
				int textX = 0;
				System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
				switch (this._my_TextAlign)
				{
				case System.Drawing.ContentAlignment.BottomCenter:
					textY = r.Height;
					textX = r.Width / 2;
					stringFormat.LineAlignment = System.Drawing.StringAlignment.Far;
					stringFormat.Alignment = System.Drawing.StringAlignment.Center;
					textY -= this._my_TextPadding;
					break;
				case System.Drawing.ContentAlignment.BottomLeft:
					textY = r.Height;
					textX = 0;
					stringFormat.LineAlignment = System.Drawing.StringAlignment.Far;
					stringFormat.Alignment = System.Drawing.StringAlignment.Near;
					textY -= this._my_TextPadding;
					textX += this._my_TextPadding;
					break;
				case System.Drawing.ContentAlignment.BottomRight:
					textY = r.Height;
					textX = r.Width;
					stringFormat.LineAlignment = System.Drawing.StringAlignment.Far;
					stringFormat.Alignment = System.Drawing.StringAlignment.Far;
					textY -= this._my_TextPadding;
					textX -= this._my_TextPadding;
					break;
				case System.Drawing.ContentAlignment.MiddleCenter:
					textY = r.Height / 2;
					textX = r.Width / 2;
					stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
					stringFormat.Alignment = System.Drawing.StringAlignment.Center;
					textY = r.Height / 2;
					textX = r.Width / 2;
					break;
				case System.Drawing.ContentAlignment.MiddleLeft:
					textY = r.Height / 2;
					textX = 0;
					stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
					stringFormat.Alignment = System.Drawing.StringAlignment.Near;
					textX += this._my_TextPadding;
					break;
				case System.Drawing.ContentAlignment.MiddleRight:
					textY = r.Height / 2;
					textX = r.Width;
					stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
					stringFormat.Alignment = System.Drawing.StringAlignment.Far;
					textX -= this._my_TextPadding;
					break;
				case System.Drawing.ContentAlignment.TopCenter:
					textY = 0;
					textX = r.Width / 2;
					stringFormat.LineAlignment = System.Drawing.StringAlignment.Near;
					stringFormat.Alignment = System.Drawing.StringAlignment.Center;
					textY += this._my_TextPadding;
					break;
				case System.Drawing.ContentAlignment.TopLeft:
					textY = 0;
					textX = 0;
					stringFormat.LineAlignment = System.Drawing.StringAlignment.Near;
					stringFormat.Alignment = System.Drawing.StringAlignment.Near;
					textY += this._my_TextPadding;
					textX += this._my_TextPadding;
					break;
				case System.Drawing.ContentAlignment.TopRight:
					textY = 0;
					textX = r.Width;
					stringFormat.LineAlignment = System.Drawing.StringAlignment.Near;
					stringFormat.Alignment = System.Drawing.StringAlignment.Far;
					textY += this._my_TextPadding;
					textX -= this._my_TextPadding;
					break;
				}
				// Disposed in the finally block, so the brush is released even if DrawString
				// throws.
				System.Drawing.Brush brush = new System.Drawing.SolidBrush(this._my_TextColor);
				try
				{
					e.Graphics.DrawString(this._my_Text, this._my_TextFont, brush, (float)textX, (float)textY, stringFormat);
				}
				finally
				{
					if (brush != null)
					{
						brush.Dispose();
					}
				}
			}
		}
		/// <summary>
		/// Measures with TextRenderer (GDI), while Paint_Text draws with Graphics.DrawString
		/// (GDI+), so the measured size can differ slightly from the drawn text. Null or whitespace
		/// input returns 0x0.
		/// </summary>
		public System.Drawing.Size _GetTextSize(string s, System.Drawing.Font f)
		{
			System.Drawing.Size result = new System.Drawing.Size(0, 0);
			if (!string.IsNullOrWhiteSpace(s))
			{
				System.Drawing.SizeF textSize = System.Windows.Forms.TextRenderer.MeasureText(s, f);
				result.Width = (int)System.Math.Ceiling((double)textSize.Width);
				result.Height = (int)System.Math.Ceiling((double)textSize.Height);
			}
			return result;
		}
	}
}
