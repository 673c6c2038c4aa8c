/*
 * Holds a flat list of drawn primitives that can be filtered by tag and written out as one object
 * literal wrapping each primitive's own serialized text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Automation.Peers;
using Infragistics.Controls.Charts;
using System.Windows.Media.Effects;


namespace Infragistics
{
    /// <summary>
    /// A collection of <see cref="PrimitiveVisualData"/> objects.
    /// </summary>
    [DontObfuscate]
    public class PrimitiveVisualDataList : List<PrimitiveVisualData>, IVisualData
    { 
        /// <summary>
        /// Returns a new list containing primitives with the given tag.
        /// </summary>
        /// <param name="tag">The tag to search for.</param>
        /// <returns></returns>
        public PrimitiveVisualDataList ContainingTag(string tag)
        {
            // Builds a new list in the original order. The break makes a primitive appear at most
            // once, even if it carries the tag twice. Tags are matched with ordinal,
            // case-sensitive string equality.
            var result = new PrimitiveVisualDataList();
            for (int i = 0; i < this.Count; i++)
            {
                var p = this[i];
                for (int j = 0; j < p.Tags.Count; j++)
                {
                    if (p.Tags[j] == tag)
                    {
                        result.Add(p);
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Serializes this instance to JSON.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            var sb = new StringBuilder();
            // Keys are unquoted, so the text is a script object literal rather than strict JSON.
            // An empty list gives "{ items: [] }".
            sb.Append("{ items: [");
            for (int i = 0; i < this.Count; i++)
            {
                if (i != 0) { sb.Append(", "); }
                sb.Append(this[i].Serialize());
            }
            sb.Append("] }");

            return sb.ToString();
        }
    }
}
