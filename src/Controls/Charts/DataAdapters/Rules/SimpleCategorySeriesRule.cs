/*
 * Proposes one category-axis series for each numeric value property, all sharing a single label
 * property. The label comes from the first AxisLabelValue-intent property or, failing that, the
 * first match in a fixed order of fallbacks. Values come from PrimarySeriesValue-intent
 * properties, or else from every numeric property. Small sources get column series and larger ones
 * get line series.
 */
using System.ComponentModel;
using Infragistics.Controls.DataSource;
namespace Infragistics.Controls.Charts.DataAdapters.Rules
{
    [System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class SimpleCategorySeriesRule : IDataSeriesAdapterRule
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleCategorySeriesRule"/> class.
        /// </summary>
        public SimpleCategorySeriesRule()
        {
            // 10 is the highest priority among the default rules.
            this.Priority = 10;
            this.DistinctCheckThreshold = 50000;
            // DistinctCheckThreshold bounds the distinct-value searches below. A
            // UseColumnThreshold of 30 means 30 rows or fewer get Column and 31 or more get Line.
            this.UseColumnThreshold = 30;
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
        /// Gets or sets the maximum amount of items in the data source for which 
        /// a column series is suggested instead of a line series.
        /// </summary>
        public int UseColumnThreshold { get; set; }

        /// <summary>
        /// Gets or sets the amount of items the data source can contain to check for a distinct
        /// property to auto-generate a category series.
        /// </summary>
        /// <value>The amount to check to determine whether the property can be used for an auto-generated category series.</value>
        /// <remarks>
        /// A larger number will mean more items will be checked until a distinct property is found, but it will 
        /// perform more poorly on larger data sources.
        /// </remarks>
        public int DistinctCheckThreshold { get; set; }


        /// <summary>
        /// Evaluates the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <remarks>
        /// Creates a series for all numeric nondistinct properties, for a given distinct property.  It expects the distinct
        /// property to be a string property, a datetime property, a monotonic int property, or a random int property.  The order of 
        /// preference is any distinct string property first, any distinct datetime property second, any distinct monotonic int property
        /// third, and any distinct random int property last.
        /// </remarks>
        public void Evaluate(DataSeriesAdapterRunContext context)
        {
            string catProp = null;

            // Only the first AxisLabelValue property is used, and any others are ignored.
            string[] props = context.Analyzer.GetAllPropertiesWithIntent(DataSeriesIntent.AxisLabelValue.ToString());
            if (props.Length != 0)
            {
                catProp = props[0];
            }

            // Each fallback runs only if every earlier one found nothing. A distinct string column
            // beats a distinct date, which beats a distinct monotonic number, which beats any
            // distinct number. A non-distinct string column is the last resort.
            if (catProp == null)
            {
                catProp = context.Analyzer.GetFirstDistinctStringProperty(this.DistinctCheckThreshold);
            }
            if (catProp == null)
            {
                catProp = context.Analyzer.GetFirstDistinctDateTimeProperty(this.DistinctCheckThreshold);
            }
            if (catProp == null)
            {
                catProp = context.Analyzer.GetFirstDistinctMonotonicNumericProperty(this.DistinctCheckThreshold);
            }
            if (catProp == null)
            {
                catProp = context.Analyzer.GetFirstDistinctNumericProperty(this.DistinctCheckThreshold);
            }
            if (catProp == null)
            {
                catProp = context.Analyzer.GetFirstStringProperty();
            }
            // Without a label property no category series can be built.
            if (catProp == null)
            {
                return;
            }

            string[] valueProps = null;

            // Intent-marked value properties replace the numeric scan entirely rather than adding
            // to it.
            string[] props2 = context.Analyzer.GetAllPropertiesWithIntent(DataSeriesIntent.PrimarySeriesValue.ToString());
            if (props2.Length != 0)
            {
                valueProps = props2;
            }
            if (valueProps == null)
            { 
                valueProps = context.Analyzer.GetAllNumericProperties();
            }
            if (valueProps == null || valueProps.Length == 0)
            {
                return;
            }
            int count = context.GetCurrentDataSource().ActualCount;

            for (int i = 0; i < valueProps.Length; i++)
            {
                //skip this property:
                if (valueProps[i] == catProp)
                {
                    // A numeric label column, picked by a numeric fallback, would otherwise be
                    // plotted against itself.
                    continue;
                }

                string[] parts = new string[1];
                parts[0] = valueProps[i];

                string titleString = context.Analyzer.GetTitleString(null, parts);
                DataSeries ds = new DataSeries();

                // The value hint carries the series' data path. The label hint has AxisLabelValue
                // intent, which RemoveDuplicates ignores, so series that share only the label
                // column are not treated as duplicates.
                DataSeriesMemberPathHint valueHint = new DataSeriesMemberPathHint();
                valueHint.Intent = DataSeriesIntent.PrimarySeriesValue;
                valueHint.Path = valueProps[i];


                DataSeriesMemberPathHint catPropHint = new DataSeriesMemberPathHint();
                catPropHint.Intent = DataSeriesIntent.AxisLabelValue;
                catPropHint.Path = catProp;


                ds.AddMemberPathHint(valueHint);
                ds.AddMemberPathHint(catPropHint);
                
                // Example: 12 rows give Column, and 365 rows give Line.
                if (count > this.UseColumnThreshold)
                {
                    ds.SuggestedSeries = DataSeriesType.Line;
                }
                else
                {
                    ds.SuggestedSeries = DataSeriesType.Column;
                }

                ds.SuggestedPrimaryAxis = DataSeriesAxisType.Category;
                ds.SuggestedSecondaryAxis = DataSeriesAxisType.Linear;

                // Name is the raw value path. The title falls back to the camel-case expansion of
                // that path when the analyzer returns no title.
                ds.Name = valueProps[i];
                if (titleString != null)
                {
                    ds.Title = titleString;
                }
                else
                {
                    ds.Title = valueProps[i];
                    ds.Title = context.Analyzer.ExpandCamelCasedWords(ds.Title);
                }
                context.AddDataSeries(ds, this);
            }
        }
    }
}
