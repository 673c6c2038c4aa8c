/*
 * Builds, copies and blends FontInfo values and measures text with them through WPF typography.
 * Fonts are read off a TextBlock, and a fresh TextBlock gives the default font. MeasureString
 * turns a FontInfo into a Typeface and FormattedText. MeasureMultilineStringHeight sums glyph
 * advance widths word by word and falls back to laying out a wrapped TextBlock. Both call .Value
 * on FontStyle, FontWeight, FontStretch and FontSize, so these must be filled, as they are when
 * GetFontInfo reads a TextBlock. InterpolateFont writes into a FontInfo the caller supplies rather
 * than returning a new one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace Infragistics
{
    /// ************************************************************************
    /// <summary>
    ///     A utility class for the font-related classes.
    /// </summary>
    /// ************************************************************************
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class FontUtil
    {

        /// ------------------------------------------------------------------------
        public static FontInfo GetFontInfo(FrameworkElement fe, object fontDescriptor)
        {
            // The new FontInfo starts with null style, weight, stretch, variant and family, and
            // NaN size and line height. When fe is not a TextBlock, or is null, it is returned in
            // that state.
            FontInfo fontInfo = new FontInfo();

            TextBlock textBlock = fe as TextBlock;

            if (textBlock != null)
            {
                fontInfo.FontFamily = textBlock.FontFamily;
                fontInfo.FontSize = textBlock.FontSize;
                fontInfo.FontStyle = textBlock.FontStyle;
                fontInfo.FontStretch = textBlock.FontStretch;
                // A TextBlock reports NaN here when its line height is automatic, and that NaN is
                // copied as it is.
                fontInfo.LineHeight = textBlock.LineHeight;
                // FontVariant is not read from the TextBlock, so it stays null.
                fontInfo.FontWeight = textBlock.FontWeight;
            }

            return fontInfo;
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        ///     Gets the default font info.
        /// </summary>
        /// <returns>The default font info.</returns>
        public static FontInfo GetDefaultFont()
        {
            // A TextBlock outside any visual tree inherits nothing, so the values read back are
            // the defaults of its font dependency properties.
            return GetFontInfo(new TextBlock() { Text = "text" }, null);
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        ///     Returns a new font info with the original info but a different size.
        /// </summary>
        /// <param name="font">FontInfo used as the base.</param>
        /// <param name="size">The new size for the font.</param>
        /// <returns>A new font info with the original info and a different size.</returns>
        public static FontInfo GetFontWithNewFontSize(FontInfo font, double size)
        {
            // Copying first leaves the caller's FontInfo at its old size; the FontFamily object is
            // shared with the original.
            FontInfo newFontInfo = font.CopyFontInfo();
            newFontInfo.FontSize = size;
            return newFontInfo;
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        ///     Creates font info from the specified font parameter.
        /// </summary>
        /// <param name="value">A string with the font name.</param>
        /// <returns>The new font info.</returns>
        public static FontInfo ToFontInfo(string value)
        {
            FontInfo f = GetDefaultFont();
            // Only the family changes; size, style, weight and stretch keep the default font's
            // values.
            f.FontFamily = new FontFamily(value);
            return f;
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        ///     Gets the font size of the specified FontInfo
        /// </summary>
        /// <param name="fontInfo">The fontInfo.</param>
        /// <returns>The font size of the specified font</returns>
        public static double GetFontSize(FontInfo fontInfo)
        {
            // A NaN size, as set by the FontInfo constructor, counts as having a value and is
            // returned as NaN; only a null size gives 0.
            if (fontInfo.FontSize.HasValue)
            {
                return fontInfo.FontSize.Value;
            }
            return 0;
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        ///     Gets the height of the specified font.
        /// </summary>
        /// <param name="fontInfo">The fontInfo.</param>
        /// <returns>The height of the specified font.</returns>
        public static double GetCurrentFontHeight(FontInfo fontInfo)
        {
            // A short fixed sample is measured, so the result is the height of one line in this
            // font whatever the real text is.
            return MeasureString("text", fontInfo).Height;
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        ///     Gets the width and height of a specific string with a specific font.
        /// </summary>
        /// <param name="label">The string to measure.</param>
        /// <param name="fontInfo">The font to measure the string with.</param>
        /// <returns>A Rect of the string measurement or null.</returns>
        /// ------------------------------------------------------------------------
        public static Rect MeasureString(string label, FontInfo fontInfo)
        {
            // .Value throws InvalidOperationException when style, weight or stretch is null, and
            // FontSize.Value below does the same for a null size.
            Typeface typeFace = new Typeface(fontInfo.FontFamily, fontInfo.FontStyle.Value,
                fontInfo.FontWeight.Value, fontInfo.FontStretch.Value);
            // Culture comes from CultureInfoHelper.CultureToUse; no brush is given because the
            // text is only measured and never drawn.
            FormattedText formattedText = new FormattedText(label, CultureInfoHelper.CultureToUse,
                FlowDirection.LeftToRight, typeFace, fontInfo.FontSize.Value, null);

            // Only the size carries information; the rectangle is always placed at the origin.
            return new Rect(0, 0, formattedText.Width, formattedText.Height);
        }

        /// ------------------------------------------------------------------------
        public static double MeasureStringWidth(string text, FontInfo font)
        {
            return MeasureString(text, font).Width;
        }

        /// ------------------------------------------------------------------------
        public static bool CharsEqual(string text1, int index1, char[] chars, int index2)
        {
            // Neither index is checked here, so an index outside the string or the array throws
            // IndexOutOfRangeException.
            return text1[index1] == chars[index2];
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        ///     Measures the string height to get the correct height of the textbox, by
        ///     using the line spacing of the font family.
        /// </summary>
        /// <param name="label">The text to be 'measured'.</param>
        /// <param name="fontInfo">A FontInfo.</param>
        /// <param name="width">The available width of the textbox.</param>
        /// <returns>The measured height of the string in the font, using a word wrap.</returns>
        /// ------------------------------------------------------------------------
        public static double MeasureMultilineStringHeight(string label,
            FontInfo fontInfo,
            double width)
        {
            // Use font info to compute line height
            // Setting these Font properties
            Typeface typeFace = new Typeface(fontInfo.FontFamily, fontInfo.FontStyle.Value, 
                fontInfo.FontWeight.Value, fontInfo.FontStretch.Value);

            double size = fontInfo.FontSize.Value;
            // One line's height is the font size scaled by the family's LineSpacing; for example,
            // size 10 with LineSpacing 1.2 gives 12.
            double lineHeight = size * fontInfo.FontFamily.LineSpacing;
            // It starts at one line height, so even an empty label measures one line, and it
            // grows by lineHeight at each wrap.
            double totalHeight = lineHeight;

            GlyphTypeface glyphTypeFace;
            typeFace.TryGetGlyphTypeface(out glyphTypeFace);

            // AdvanceWidths are in em units, so multiplying by the font size gives
            // device-independent pixels; every character below is scaled the same way.
            // A font with no single glyph typeface, such as a composite font, takes the TextBlock
            // fallback below at its first character.
            double spaceWidth = glyphTypeFace != null ? glyphTypeFace.AdvanceWidths[glyphTypeFace.CharacterToGlyphMap[' ']] * size : 0;

            // Split the string into words
            string[] words = label.Split(' ');

            double currentWidth = 0;
            ushort glyphIndex = 0;
            double charWidth = 0;

            // Greedy wrapping: a word joins the current line when it fits after a space, otherwise
            // it starts a new line. Split(' ') keeps empty entries, so consecutive spaces add a
            // space width with no word.
            foreach (string word in words)
            {
                double wordWidth = 0;

                for (int i = 0; i < word.Length; i++)
                {
                    char ch = word[i];

                    // A single character missing from the font's glyph map abandons the glyph
                    // arithmetic for the whole label, not just for this word.
                    if (glyphTypeFace != null && glyphTypeFace.CharacterToGlyphMap.ContainsKey(ch))
                    {
                        glyphIndex = glyphTypeFace.CharacterToGlyphMap[word[i]];
                        charWidth = glyphTypeFace.AdvanceWidths[glyphIndex] * size;
                    }
                    else
                    {
                        //use alternative computation, when the character is not in the font - e.g Chinese characters
                        TextBlock t = new TextBlock()
                        {
                            Text = label,
                            Width = width,
                            TextWrapping = TextWrapping.Wrap,
                            FontFamily = fontInfo.FontFamily,
                            FontSize = fontInfo.FontSize.Value,
                            FontStretch = fontInfo.FontStretch.Value,
                            FontStyle = fontInfo.FontStyle.Value,
                            FontWeight = fontInfo.FontWeight.Value
                        };
                        // Measuring with the given width and unbounded height makes WPF wrap the
                        // whole label and report its full wrapped height. That height is returned
                        // at once, instead of totalHeight.
                        t.Measure(new Size(width, double.PositiveInfinity));
                        return t.DesiredSize.Height;
                    }

                    wordWidth += charWidth;
                }

                // The space is counted before every word, including the first word on a line.
                // Example: width 100, lineHeight 12, space 2.5 and three words each 40 wide. The
                // running widths are 42.5 (fits), 85 (fits) and 127.5 (too wide), so the third
                // word opens a second line and 24 is returned.
                if (currentWidth + spaceWidth + wordWidth > width)
                {
                    totalHeight += lineHeight;
                    // A new line starts with the word alone, so a word wider than width still
                    // counts as one line.
                    currentWidth = wordWidth;
                }
                else
                {
                    currentWidth += spaceWidth + wordWidth;
                }
            }

            return totalHeight;
        }

        /// <summary>
        /// Splits a string into a list of substrings.
        /// </summary>
        /// <param name="text">The original text.</param>
        /// <param name="delimiters">Delimiters used to separate the substrings.</param>
        /// <returns></returns>
        public static string[] SplitString(string text, char[] delimiters)
        {
            // StringSplitOptions.None keeps empty entries, so adjacent delimiters and a leading or
            // trailing delimiter yield empty strings.
            return text.Split(delimiters, StringSplitOptions.None);
        }

        #region InterpolateFont

        /// ------------------------------------------------------------------------
        /// <summary>
        ///     Interpolates the font. This method interpolates the actual font between two extreme
        ///     values, by the factor specified.
        /// </summary>
        /// <param name="actualFont">The actual font - this parameter is required, as it is an output one. </param>
        /// <param name="p">The interpolation factor. Must be in the range [0;1]. </param>
        /// <param name="fromFont">From font.</param>
        /// <param name="toFont">To font.</param>
        /// ------------------------------------------------------------------------
        public static void InterpolateFont(FontInfo actualFont, double p,
            FontInfo fromFont, FontInfo toFont)
        {
            // A missing end is replaced by the other end, so when only one font is given, every p
            // copies that font unchanged.
            if (fromFont == null)
            {
                fromFont = toFont;
            }

            if (toFont == null)
            {
                toFont = fromFont;
            }

            if (fromFont == null && toFont == null)
            {
                // Reached only when both fonts were null; actualFont is left untouched, and it
                // must be non-null in every other case.
                return;
            }


            // We can only interpolate the Font Size property
            // We transfer all of the other properties as they are, from
            // one of the two extreme fonts.
            if (p > 0.5)
            {
                // When p is above 0.5, every non-size property comes from toFont; at exactly 0.5
                // or below it comes from fromFont. Family, weight and the like therefore switch at
                // the midpoint rather than blending.
                actualFont.FontFamily = toFont.FontFamily;
                actualFont.FontStretch = toFont.FontStretch;
                actualFont.FontStyle = toFont.FontStyle;
                actualFont.FontVariant = toFont.FontVariant;
                actualFont.FontWeight = toFont.FontWeight;
                actualFont.LineHeight = toFont.LineHeight;
                // The size is copied as well, so actualFont still gets a size when the blend below
                // is skipped because one side's size is null.
                actualFont.FontSize = toFont.FontSize;
            }
            else
            {
                actualFont.FontFamily = fromFont.FontFamily;
                actualFont.FontStretch = fromFont.FontStretch;
                actualFont.FontStyle = fromFont.FontStyle;
                actualFont.FontVariant = fromFont.FontVariant;
                actualFont.FontWeight = fromFont.FontWeight;
                actualFont.LineHeight = fromFont.LineHeight;
                // Same as the other branch: this size stands unless both ends have a size.
                actualFont.FontSize = fromFont.FontSize;
            }

            // Interpolate the font size, because it is the only double property
            if (fromFont.FontSize.HasValue)
            {
                if (toFont.FontSize.HasValue)
                {
                    // Linear blend: from 10 to 20 at p = 0.25 gives 12.5. p is not clamped, so
                    // values outside 0 to 1 extrapolate, and a NaN size on either side gives NaN.
                    actualFont.FontSize = fromFont.FontSize.Value
                        + ((toFont.FontSize.Value - fromFont.FontSize.Value) * p);
                }
            }
        }

        #endregion

    }
}
