/*
 * Converts WinForms colors to and from hex text, picks a color through the standard color dialog,
 * and derives lighter or darker shades. A marker string stands for no color. ToHtml writes it for
 * Color.Empty, FromHtml turns it back into the empty color, and IsNone also treats blank text as
 * none. The hex text keeps only red, green and blue, so alpha is lost. Lighter and Darker shift
 * each channel by a fixed step and return an opaque color, while xDarker scales the channels and
 * keeps alpha.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Telmetec.Colors
{
    // ##################################################################################################
    public class cls_Color
    {
        /// <summary>
        /// Marker text meaning no color. It is compared without regard to case and is exposed
        /// through ColorNone.
        /// </summary>
        private const string _ColorNone = "#-none-";

        // --------------------------------------------------------------------------------------------------
        public static Color cColor_RougePastel = Color.FromArgb(255,192,192);
        public static Color cColor_OrangePastel = Color.FromArgb(255, 224, 192);
        public static Color cColor_JaunePastel = Color.FromArgb(255, 255, 192);
        public static Color cColor_VertPastel = Color.FromArgb(192, 255, 192);
        public static Color cColor_CyanPastel = Color.FromArgb(192, 255, 255);
        public static Color cColor_MauvePastel = Color.FromArgb(192, 192, 255);
        public static Color cColor_RosePastel = Color.FromArgb(255, 192, 255);

        #region Couleurs
        // ==================================================================================================
        public bool ShowDialog(ref Color this_Color, bool this_FullOpen = true)
        {
            ColorDialog cClr = new ColorDialog();

            cClr.AnyColor = true;
            cClr.FullOpen = this_FullOpen;
            cClr.ShowHelp = false;

            cClr.Color = this_Color;
            // Seeds the dialog's custom color slots with the current color. Any failure here is
            // ignored and the dialog still opens.
            try { cClr.CustomColors = new int[] { ColorTranslator.ToWin32(this_Color) }; }
            catch (Exception) { }

            DialogResult result = cClr.ShowDialog();
            // Only Cancel reports false. On any other result, the picked color replaces the
            // caller's value.
            if (result == DialogResult.Cancel) return false;
            
            try
            {
                this_Color = cClr.Color;
                return true;
            }
            catch { return false; }
        }

        // --------------------------------------------------------------------------------------------------
        public bool IsNone(string this_Html) 
        {
            // Blank or null text counts as none here, but FromHtml maps only the marker itself to
            // the empty color.
            return  String.IsNullOrWhiteSpace(this_Html) || 
                    string.Compare(this_Html, _ColorNone, true) == 0; 
        }

        // --------------------------------------------------------------------------------------------------
        public bool FromHtml(string this_Html, out Color this_Color) 
        {
            try
            {
                // The marker yields default(Color), which is Color.Empty, so ToHtml turns it back
                // into the marker.
                if (string.Compare(this_Html, _ColorNone, true) == 0) this_Color = default(Color);
                else this_Color = ColorTranslator.FromHtml(this_Html);
                return true;
            }
            catch (Exception)
            {
                this_Color = default(Color);
                return false;
            }
        }

        // --------------------------------------------------------------------------------------------------
        public bool ToHtml(Color this_Color, out string this_Html)
        {
            try
            {
                // Only the default empty color maps to the marker. A named or fully transparent
                // color is still written as hex.
                if (this_Color.IsEmpty) this_Html = _ColorNone;
                else
                {
                    // ToArgb packs alpha into the top byte. For example, opaque (255,192,192)
                    // formats as "0xFFFFC0C0", and the last six characters give "#FFC0C0" without
                    // alpha.
                    this_Html = string.Format("0x{0:X8}", this_Color.ToArgb());
                    this_Html = "#" + this_Html.Substring(this_Html.Length - 6, 6);
                }
                return true;
            }
            catch (Exception)
            {
                this_Html = null;
                return false;
            }
        }

        // --------------------------------------------------------------------------------------------------
        public Color xDarker(Color this_Color, decimal x = 0.9m) 
        {
            // Each channel is scaled and truncated, so 200 * 0.9 gives 180. If a factor pushes a
            // channel past 255 or below 0, FromArgb throws and the color comes back unchanged.
            try { return Color.FromArgb(this_Color.A, (int)(this_Color.R * x), (int)(this_Color.G * x), (int)(this_Color.B * x)); }
            catch (Exception)
                { return this_Color; }
        }
        #endregion

        #region ToLighter ou ToDarker
        // ==================================================================================================
        public Color Lighter(Color this_Color, int increase=20)
        {
            // Channels are capped at 255, so 250 plus 20 gives 255. The three-argument FromArgb
            // makes the result opaque.
            int red = Math.Min(this_Color.R + increase, 255);
            int green = Math.Min(this_Color.G + increase, 255);
            int blue = Math.Min(this_Color.B + increase, 255);

            return Color.FromArgb(red, green, blue);
        }
        // ==================================================================================================
        public Color Darker(Color this_Color, int increase=20)
        {
            // Channels stop at 0, so 15 minus 20 gives 0. As in Lighter, the result is opaque.
            int red = Math.Max(this_Color.R - increase, 0);
            int green = Math.Max(this_Color.G - increase, 0);
            int blue = Math.Max(this_Color.B - increase, 0);

            return Color.FromArgb(red, green, blue);
        }
        #endregion


        public string ColorNone { get { return _ColorNone; } }
    }
}
