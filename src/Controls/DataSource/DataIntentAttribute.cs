using System;

namespace Infragistics.Controls.DataSource
{
    /// <summary>
    /// Provides an attribute to describe what data a given property is used for by the datasource.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class DataIntentAttribute : Attribute, IDataIntentAttribute
    {
        /// <summary>
        /// Constructs the DataIntentAttribute.
        /// </summary>
        /// <param name="intent">Any string; usually go with structured strings like "Time.Frame", "Time.Year", "Money.USD" right now.</param>
        public DataIntentAttribute(string intent)
        {
            Intent = intent;
        }

        /// <summary>
        /// The string for the intent of the member's data.
        /// </summary>
        public string Intent { get; private set; }
    }
}
