/*
 * Proposes scatter series from the numeric properties of the current data source, one series per
 * X/Y pair. Properties named x or xvalue and y or yvalue, in any case, are pulled out and paired
 * by position. If the analyzer reports SeriesX and SeriesY intent properties in equal, non-zero
 * numbers, those pairs replace the name-based pairing entirely. Unpaired name matches go back to
 * the leftovers, and leftovers are paired two at a time in order. CreateScatterSeries builds each
 * proposal and hands it to the run context.
 */
using Infragistics.Controls.Charts;
using Infragistics.Controls.Charts.DataAdapters;
using Infragistics.Controls.DataSource;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Charts.DataAdapters.Rules
{
    [System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class SimpleScatterSeriesRule : IDataSeriesAdapterRule
    {


        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleScatterSeriesRule"/> class.
        /// </summary>
        public SimpleScatterSeriesRule() 
        {
            // Priority 9 puts this rule between the category rule (10) and the sub-collections
            // rule (0).
            this.Priority = 9;
            // Above this many rows the monotonic scan is skipped and a point series is chosen
            // outright. At or below it, the scan of X values decides between line and point.
            this.MonotonicCheckAmount = 10000;
        }

	/// <summary>
	/// Gets or sets the priority of the rule.  The priority of the rule determines the order in which the rules will be run.  Rules with a higher value will run before rules with a lower value.
	/// </summary>
	/// <value >
	/// The priority.
	/// </value>
            public int Priority
            {
                get;
                set;
            }
        /// <summary>
        /// Gets or sets the maximum amount of rows to check for monotonic values.
        /// </summary>
        /// <value>The monotonic check amount.</value>
        public int MonotonicCheckAmount { get; set; }

        /// <summary>
        /// Evaluates the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        public void Evaluate(DataSeriesAdapterRunContext context)
        {
            // With no numeric properties there is nothing to pair, so no series is proposed.
            string[] numericNonDistinctProps = context.Analyzer.GetAllNumericProperties();
            if (numericNonDistinctProps.Length == 0)
            {
                return;
            }

            int count = context.GetCurrentDataSource().ActualCount;

            // A separate list is built because GetXProps and GetYProps remove matched names from
            // it, leaving only unmatched properties for the leftover pairing below.
            List<string> remainingProps = new List<string>();
            for (int i = 0; i < numericNonDistinctProps.Length; i++)
            {
                remainingProps.Add(numericNonDistinctProps[i]);
            }

            // Example: props [X, Y, Price, Qty, Weight] give xProps [X] and yProps [Y], and leave
            // [Price, Qty, Weight].
            List<string> xProps = this.GetXProps(remainingProps);
            List<string> yProps = this.GetYProps(remainingProps);

            string[] xProps2 = context.Analyzer.GetAllPropertiesWithIntent(DataSeriesIntent.SeriesX.ToString());
            string[] yProps2 = context.Analyzer.GetAllPropertiesWithIntent(DataSeriesIntent.SeriesY.ToString());
            // Explicit intents win only when both kinds exist in equal number. Clearing
            // remainingProps means no other numeric property is paired in that case. With two
            // SeriesX properties and one SeriesY property, the name-based lists are kept.
            if (xProps2.Length != 0 && yProps2.Length != 0 && xProps2.Length == yProps2.Length)
            {
                xProps.Clear();
                yProps.Clear();
                remainingProps.Clear();
                for (int i = 0; i < xProps2.Length; i++)
                {
                    xProps.Add(xProps2[i]);
                    yProps.Add(yProps2[i]);
                }
            }

            int pairCount = 0;
            // pairCount is declared outside the loop because the two loops below continue from
            // where pairing stopped.
            for (pairCount = 0; pairCount < Math.Min(xProps.Count, yProps.Count); pairCount++)
            {
                string[] parts = new string[2];
                parts[0] = xProps[pairCount];
                parts[1] = yProps[pairCount];

                string titleString = context.Analyzer.GetTitleString(null, parts);
                this.CreateScatterSeries(context, xProps[pairCount], yProps[pairCount], titleString);
            }

            // Surplus X names join the leftovers: xProps [x, xValue] against yProps [y] leaves
            // xValue. At most one of these two loops runs, since pairCount already equals the
            // shorter list's length.
            for (; pairCount < xProps.Count; pairCount++)
            {
                remainingProps.Add(xProps[pairCount]);
            }
            for (; pairCount < yProps.Count; pairCount++)
            {
                remainingProps.Add(yProps[pairCount]);
            }

            // Leftovers are paired in list order. [Price, Qty, Weight] yields one Price/Qty
            // series, and an odd last property such as Weight gets no series.
            for (int i = 0; i < remainingProps.Count; i += 2)
            {
                if (i + 1 < remainingProps.Count)
                {

                    string[] parts = new string[2];
                    parts[0] = remainingProps[i];
                    parts[1] = remainingProps[i+1];

                    string titleString = context.Analyzer.GetTitleString(null, parts);
                    this.CreateScatterSeries(context, remainingProps[i], remainingProps[i + 1], titleString);
                }
            }

        }

        /// <summary>
        /// Gets the y props.
        /// </summary>
        /// <param name="remainingProps">The remaining props.</param>
        /// <returns></returns>
        private List<string> GetYProps(List<string> remainingProps)
        {
            List<string> toReturn = new List<string>();
            for (int i = 0; i < remainingProps.Count; i++)
            {
                if (this.IsYProp(remainingProps[i]))
                {
                    toReturn.Add(remainingProps[i]);
                    // Removal shifts later items down one slot, so i is stepped back to re-test
                    // the same index. Matches leave remainingProps and are returned in their
                    // original order.
                    remainingProps.RemoveAt(i);
                    i--;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Determines whether the specified v is Y prop.
        /// </summary>
        /// <param name="v">The v.</param>
        /// <returns>
        /// 	<c>true</c> if the specified v is Y prop; otherwise, <c>false</c>.
        /// </returns>
        private bool IsYProp(string v)
        {
            // ToLower makes the match case-insensitive, so "Y", "YValue" and "yvalue" all count.
            if (!string.Equals(v.ToLower(), "y") && !string.Equals(v.ToLower(), "yvalue"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the x props.
        /// </summary>
        /// <param name="remainingProps">The remaining props.</param>
        /// <returns></returns>
        private List<string> GetXProps(List<string> remainingProps)
        {
            List<string> toReturn = new List<string>();
            for (int i = 0; i < remainingProps.Count; i++)
            {
                if (this.IsXProp(remainingProps[i]))
                {
                    toReturn.Add(remainingProps[i]);
                    // Same in-place removal scheme as GetYProps, for x and xvalue names.
                    remainingProps.RemoveAt(i);
                    i--;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Determines whether the specified v is X prop.
        /// </summary>
        /// <param name="v">The v.</param>
        /// <returns>
        /// 	<c>true</c> if the specified v is X prop; otherwise, <c>false</c>.
        /// </returns>
        private bool IsXProp(string v)
        {
            if (!string.Equals(v.ToLower(), "x") && !string.Equals(v.ToLower(), "xvalue"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Creates the scatter series.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="xValue">The x value.</param>
        /// <param name="yValue">The y value.</param>
        /// <param name="titleString">The title string. Optional.</param>
        private void CreateScatterSeries(DataSeriesAdapterRunContext context, string xValue, string yValue, string titleString)
        {
            DataSeries ds = new DataSeries();
            // The name joins both paths, so X and Y give "X_Y". The fallback title "X - Y" is
            // passed through ExpandCamelCasedWords.
            ds.Name = xValue + "_" + yValue;
            if (titleString != null)
            {
                ds.Title = titleString;
            }
            else
            {
                ds.Title = xValue + " - " + yValue;
                ds.Title = context.Analyzer.ExpandCamelCasedWords(ds.Title);
            }

            DataSeriesMemberPathHint xHint = new DataSeriesMemberPathHint();
            xHint.Intent = DataSeriesIntent.SeriesX;
            xHint.Path = xValue;

            DataSeriesMemberPathHint yHint = new DataSeriesMemberPathHint();
            yHint.Intent = DataSeriesIntent.SeriesY;
            yHint.Path = yValue;

            // These SeriesX and SeriesY hint paths are what the adapter's RemoveDuplicates
            // compares across series.
            ds.AddMemberPathHint(xHint);
            ds.AddMemberPathHint(yHint);

            IDataSourceLocalDataProvider provider = context.GetCurrentDataSource();
            // With the default of 10000, 20000 rows give ScatterPoint without any scan. 500 rows
            // whose X values IsMonotonic reports as monotonic give ScatterLine, and 500 rows that
            // fail that check give ScatterPoint.
            if (provider.ActualCount > this.MonotonicCheckAmount)
            {
                ds.SuggestedSeries = DataSeriesType.ScatterPoint;
            }
            else if (context.Analyzer.IsMonotonic(provider, xValue, this.MonotonicCheckAmount))
            {
                ds.SuggestedSeries = DataSeriesType.ScatterLine;
            }
            else
            {
                ds.SuggestedSeries = DataSeriesType.ScatterPoint;
            }
            ds.SuggestedPrimaryAxis = DataSeriesAxisType.Linear;
            ds.SuggestedSecondaryAxis = DataSeriesAxisType.Linear;

            context.AddDataSeries(ds, this);
        }
    }
}
