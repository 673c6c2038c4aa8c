/*
 * Measures text by laying out a detached TextBlock, and from that measurement derives rotated
 * bounds and how many leading characters fit a width. GetStringSizePixels is the only measuring
 * step: GetStringBounds rotates its result, and GetBestFitStringSize calls it once per character.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Infragistics
{
    /// ************************************************************************
    /// <summary>
    ///     The Platform class implements platform specific functionability. 
    /// </summary>
    /// ************************************************************************
    public static class Platform
    {
        /// ------------------------------------------------------------------------
        ///
        /// <summary> 
        ///     Gets the bounds of the given string rotated by the given angle.
        /// </summary> 
        ///
        /// <param name="text">The text whose bounds are to be measured.</param>
        /// <param name="angle">The angle to apply to the text.</param>
        /// <param name="fontFamily">The desired font.</param>
        /// <param name="fontSize">Size of the desired font.</param>
        /// <param name="fontStretch">The font stretch.</param>
        /// <param name="fontStyle">The font style.</param>
        /// <param name="fontWeight">The font weight.</param>
        /// <returns>The size of the rotated text.</returns>
        /// 
        /// ------------------------------------------------------------------------
        public static Size GetStringBounds(string text, double angle,
            FontFamily fontFamily, double fontSize, 
            FontStretch fontStretch, FontStyle fontStyle, 
            FontWeight fontWeight)
        {
            Size s = GetStringSizePixels(text, fontFamily, fontSize, 
                fontStretch, fontStyle, fontWeight);

            // Math.Cos and Math.Sin below take radians, so the angle goes through MathUtil.Radians
            // first.
            double angleInRadians = MathUtil.Radians(angle);

            // Each axis extent sums the absolute lengths of the width and height vectors
            // projected onto that axis. For a 100 by 20 block turned a quarter turn (cos 0, sin
            // 1), w = 20 and h = 100, so width and height swap; at 135 degrees w = 84.9.
            double w = Math.Abs(s.Width * Math.Cos(angleInRadians))
                + Math.Abs(s.Height * Math.Sin(angleInRadians));
            double h = Math.Abs(s.Width * Math.Sin(angleInRadians))
                + Math.Abs(s.Height * Math.Cos(angleInRadians));

            return new Size(w, h);
        }

        /// ------------------------------------------------------------------------
        ///
        /// <summary> 
        /// Estimates the size in pixels of a given string with a given font.
        /// </summary>
        ///
        /// <param name="text">The text whose size is to be measured.</param>
        /// <param name="fontFamily">The desired font.</param>
        /// <param name="fontSize">Size of the desired font.</param>
        /// <param name="fontStretch">The font stretch.</param>
        /// <param name="fontStyle">The font style.</param>
        /// <param name="fontWeight">The font weight.</param>
        /// <returns>The pixel-size of the text.</returns>
        /// 
        /// ------------------------------------------------------------------------
        public static Size GetStringSizePixels(string text, 
            FontFamily fontFamily, double fontSize, 
            FontStretch fontStretch, FontStyle fontStyle, 
            FontWeight fontWeight)
        {
            // The block belongs to no visual tree, so only the font values set below shape the
            // measurement; nothing is inherited from a parent.
            TextBlock block = new TextBlock();
            block.Text = text;
            block.FontFamily = fontFamily;
            block.FontSize = fontSize;
            block.FontStretch = fontStretch;
            block.FontStyle = fontStyle;
            block.FontWeight = fontWeight;
            // Infinite available space leaves the layout unconstrained, so DesiredSize is the
            // text's natural size.
            block.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size(block.DesiredSize.Width, block.DesiredSize.Height);

        }

        /// ------------------------------------------------------------------------
        ///
        /// <summary> 
        ///     Gets the best fit string size for the given bounds.
        /// </summary> 
        ///
        /// <param name="text">The text for which to find the best fit size.</param>
        /// <param name="width">The available width.</param>
        /// <param name="fontFamily">The desired font.</param>
        /// <param name="fontSize">Size of the desired font.</param>
        /// <param name="fontStretch">The font stretch.</param>
        /// <param name="fontStyle">The font style.</param>
        /// <param name="fontWeight">The font weight.</param>
        /// <returns>The number of characters that will fit in the given space.</returns>
        /// 
        /// ------------------------------------------------------------------------
        public static int GetBestFitStringSize(string text, double width,
            FontFamily fontFamily, double fontSize, 
            FontStretch fontStretch, FontStyle fontStyle, 
            FontWeight fontWeight)
        {
            int count = 0;
            double total = 0;
            // Each character is measured alone and the widths are summed, so one TextBlock is
            // created and measured per character.
            foreach (char c in text.ToCharArray())
            {
                total += Platform.GetStringSizePixels(c.ToString(),
                   fontFamily, fontSize, fontStretch, fontStyle,
                   fontWeight).Width;
                // The character that pushes the running total past width is not counted. Example:
                // width 25 with characters 10 wide gives totals 10, 20, then 30 > 25, so 2 is
                // returned.
                if (total > width)
                {
                    return count;
                }
                ++count;
            }

            // Reached when the whole text fits; empty text returns 0.
            return count;

        }
    }
}
