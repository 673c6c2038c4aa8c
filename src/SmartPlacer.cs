/*
 * Chooses, for each label-like element in turn, the candidate position whose rectangle overlaps
 * least with rectangles already accepted, then sets the element's opacity from how much overlap
 * remains. Place is called once per element, and every accepted rectangle joins the placed list,
 * so earlier calls claim space that later elements must avoid. An element gets opacity 0 and is
 * not recorded when its best option still overlaps too much or when no option fits inside Bounds.
 */
using System.Collections.Generic;
using System.Windows;

namespace Infragistics
{

    /// <summary>
    /// Encapsulates placement algorithm of finding best position for <see cref="ISmartPlaceable"/> element.
    /// </summary>
    public class SmartPlacer
    {
        /// <summary>
        /// Nothing removes entries, so rectangles from earlier calls keep blocking later elements
        /// for the life of this instance.
        /// </summary>
        List<Rect> placed = new List<Rect>();
        
        /// <summary>
        /// Initializes a new instance of
        /// <see cref="SmartPlacer"/> class.
        /// </summary>
        public SmartPlacer()
        {
            // With these defaults, up to 30% of an element's area may be covered and it still
            // shows, and opacity falls with the square of the uncovered fraction.
            this.Overlap = 0.3;
            this.Fade = 2;
        }

        /// <summary>
        /// Gets or sets the rectangle where the positions will be constrained.
        /// </summary>
        /// <value>The bounds.</value>
        public Rect? Bounds { get; set; }

        /// <summary>
        /// Portion, from 0 to 1, of element's square that can overlap with other elements and still be visible.
        /// </summary>
        public double Overlap { get; set; }

        /// <summary>
        /// Controls the fading exponent.
        /// </summary>
        public double Fade { get; set; }

        /// <summary>
        /// Places the specified <see cref="ISmartPlaceable"/> element.
        /// </summary>
        /// <param name="smartPlaceable">The <see cref="ISmartPlaceable"/> element to place.</param>
        public void Place(ISmartPlaceable smartPlaceable)
        {
            if (smartPlaceable == null) return;

            var min = double.MaxValue;
            var minRect = Rect.Empty;
            SmartPosition bestOption = SmartPosition.CenterBottom;
            var found = false;
            foreach (var option in smartPlaceable.GetSmartPositions())
            {
                var optionBounds = smartPlaceable.GetSmartBounds(option);

                // An option that is not wholly inside Bounds is skipped, and a null Bounds accepts
                // every option.
                if (Bounds != null && !Bounds.Value.Contains(optionBounds))
                {
                    continue;
                }
                
                var area = 0.0;
                foreach (var rect in this.placed)
                {
                    // Overlaps with each placed rectangle are added up, so an area where placed
                    // rectangles overlap each other counts more than once, and the total can
                    // exceed the option's own area.
                    area += RectUtil.IntersectionArea(optionBounds, rect);
                }

                // A zero-overlap option is taken at once, so the first free option in the order
                // GetSmartPositions yields beats any later free option.
                if (area == 0)
                {
                    min = area;
                    bestOption = option;
                    minRect = optionBounds;
                    found = true;
                    break;
                }
                
                if (area < min)
                {
                    min = area;
                    bestOption = option;
                    minRect = optionBounds;
                    found = true;
                }
            }

            var overlapAmount = 0.0;
            if (found)
            {
                // This is the covered fraction of the chosen rectangle, for example 20 square
                // units of overlap on a 100-unit rectangle gives 0.2.
                overlapAmount = min / RectUtil.GetArea(minRect);
            }

            // An element is hidden only when the ratio is strictly above Overlap, so with Overlap
            // 0.3 a ratio of exactly 0.3 still shows. A hidden element keeps its previous
            // SmartPosition and adds nothing to placed.
            if (!found || overlapAmount > Overlap)
            {
                smartPlaceable.Opacity = 0;
                return;
            }

            // For a ratio of 0.2 with Fade 2, opacity is (1 - 0.2)^2 = 0.64. The clamp keeps the
            // base between 0 and 1 when summed overlaps exceed the area.
            if (min > 0)
            {
                // fade
                smartPlaceable.Opacity = System.Math.Pow(1 - MathUtil.Clamp(0, overlapAmount, 1), this.Fade);
            }
            else
            {
                smartPlaceable.Opacity = 1;
            }

            smartPlaceable.SmartPosition = bestOption;
            this.placed.Add(minRect);
        }
    }
}
