/*
 * Handles data whose items are themselves collections by running the whole rule list again against
 * each inner collection. It acts only when the current source has between 1 and
 * CollectionTransformationThreshold items and its first item is a collection. Each collection item
 * is then analyzed as a child data source under the path "[i]", with its title pushed as a parent
 * title for that nested run.
 */
using System.Linq;
using Infragistics.Controls.DataSource;
namespace Infragistics.Controls.Charts.DataAdapters.Rules
{
    [System.Runtime.CompilerServices.DontHideAttribute]
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    public class SubCollectionsRule : IDataSeriesAdapterRule
    {
        public SubCollectionsRule()
        {
            // Priority 0 is the lowest of the default rules, and PopulateDefaultRules adds this
            // rule last.
            this.Priority = 0;
            this.CollectionTransformationThreshold = 50;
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
        /// Gets or sets the max amount of items from which to transform a collection of collections.
        /// </summary>
        /// <value>The collection transformation threshold.</value>
        /// <remarks>
        /// If the top level data source has more items than this value,
        /// the sub collections rule will stop transforming.
        /// </remarks>
        public int CollectionTransformationThreshold { get; set; }

        public void Evaluate(DataSeriesAdapterRunContext context)
        {
            IDataSourceLocalDataProvider provider = context.GetCurrentDataSource();
            if (provider == null)
            {
                return;
            }

            // With the default of 50, a source of 12 inner lists is expanded, while a source of 51
            // items, or an empty one, is left alone.
            if (provider.ActualCount != 0 && provider.ActualCount <= this.CollectionTransformationThreshold)
            {
                // Only item 0 decides whether to expand at all. Each item is still re-tested
                // below, so non-collection items in the list are skipped.
                object obj = provider.GetItemAtIndex(0);
                if (context.Analyzer.IsCollection(obj))
                {
                    for (int i = 0; i < provider.ActualCount; i++)
                    {
                        object secondObj = provider.GetItemAtIndex(i);
                        if (context.Analyzer.IsCollection(secondObj))
                        {
                            string secondTitleString = context.Analyzer.GetTitleString(secondObj, null);
                            if (secondTitleString != null)
                            {
                                // Push and pop are paired so one item's title does not stay on the
                                // title stack for its siblings.
                                context.PushParentTitle(secondTitleString);
                            }
                            // false means CacheProvider attaches no notifier to the inner provider
                            // itself, though the current source gets one pointing at it.
                            context.RecurseRules(secondObj, "["+i+"]", false);
                            if (secondTitleString != null)
                            {
                                context.PopParentTitle();
                            }
                        }
                    }
                }
            }
        }
    }
}
