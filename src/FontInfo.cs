/*
 * Holds one font description as nullable WPF font values, plus a family and a source string; the
 * font helpers fill these in, copy them and blend them. Unset properties are null, except size and
 * line height, which start as NaN.
 */
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace Infragistics
{
    /// ************************************************************************
    /// <summary>
    ///     A class that contains the essential information for a font in a 
    ///     platform independent way.
    /// </summary>
    /// ************************************************************************
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FontInfo
    {
        /// ------------------------------------------------------------------------
        public FontInfo()
        {
            // NaN rather than null, so FontSize.HasValue is true on a fresh instance. Code that
            // tests HasValue, such as GetFontSize and InterpolateFont, treats that NaN as a real
            // size.
            this.FontSize = double.NaN;
            // LineHeight gets the same treatment, so it also reports HasValue with a NaN value
            // until it is set.
            this.LineHeight = double.NaN;
        }

        /// <summary>
        /// Gets a FontStyle object from the information obtained from the string
        /// </summary>
        /// <value>The font style.</value>
        public FontStyle? FontStyle { get; set; }

        /// <summary>
        /// Gets a FontVariants object from the information obtained from the string.
        /// </summary>
        /// <value>The font variant.</value>
        public FontVariants? FontVariant { get; set; }

        /// <summary>
        /// Gets a FontWeight object from the information obtained from the string.
        /// </summary>
        /// <value>The font weight.</value>
        public FontWeight? FontWeight { get; set; }

        /// <summary>
        /// Gets the font size specification that was obtained from the string.
        /// </summary>
        /// <value>The font size.</value>
        public double? FontSize { get; set; }

        /// <summary>
        /// Gets the line height specification that was obtained from the string.
        /// </summary>
        /// <value>The line height.</value>
        public double? LineHeight { get; set; }

        /// <summary>
        /// Gets the font family object that was obtained from the string.
        /// </summary>
        /// <value>The font family.</value>
        public FontFamily FontFamily { get; set; }

        /// <summary>
        /// Gets the font stretch specification that was obtained from the string.
        /// </summary>
        /// <value>The font stretch.</value>
        public FontStretch? FontStretch { get; set; }

        /// <summary>
        /// Gets the initial font string that was used to create this object.
        /// </summary>
        /// <value>The font string.</value>
        public string FontString { get; set; }

        /// ------------------------------------------------------------------------
        public FontInfo CopyFontInfo()
        {
            // Shallow copy: the nullable values and the string are copied, while FontFamily is the
            // same object in both instances. Assigning a property on the copy never changes the
            // original.
            return new FontInfo()
            {
                FontStyle = this.FontStyle,
                FontVariant = this.FontVariant,
                FontWeight = this.FontWeight,
                FontSize = this.FontSize,
                LineHeight = this.LineHeight,
                FontFamily = this.FontFamily,
                FontStretch = this.FontStretch,
                FontString = this.FontString
            };
        }
    }
}
