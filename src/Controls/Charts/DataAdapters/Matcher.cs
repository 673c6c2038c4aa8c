/*
 * Turns include/exclude entries into regular expressions for property-name matching.
 * ResolvePattern returns null for a plain name, and that null is how IsPattern and callers tell
 * exact names from patterns. The constructor expects an entry IsPattern has accepted.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Infragistics.Controls.Charts.DataAdapters
{
    internal class Matcher
    {
        protected Regex _exp;
        public Matcher(string pattern)
        {
            string regexpPattern = ResolvePattern(pattern);
            this._exp = new Regex(regexpPattern);
        }
        public bool Match(string target)
        {
            return this._exp.IsMatch(target);
        }

        public static bool IsPattern(string pattern)
        {
            return ResolvePattern(pattern) != null;
        }

        /// <summary>
        /// The explicit forms "/x/", "Regex(x)" and "RegExp(x)" pass x through unanchored, so it
        /// can match anywhere in a name. Wildcard entries are anchored: "*" matches any run, "?"
        /// one or more characters, and "#" one or more digits. Dots are escaped first so the dots
        /// added for "*" and "?" stay wildcards; e.g. "Orders.*" becomes "^Orders\..*$".
        /// </summary>
        public static string ResolvePattern(string pattern)
        {
            if (pattern == null)
            {
                return null;
            }
            if (pattern.StartsWith("/") && pattern.EndsWith("/"))
            {
                return pattern.Substring(1, pattern.Length - 2);
            }
            if (pattern.StartsWith("Regex(") && pattern.EndsWith(")"))
            {
                return pattern.Substring(6, pattern.Length - 7);
            }
            if (pattern.StartsWith("RegExp(") && pattern.EndsWith(")"))
            {
                return pattern.Substring(7, pattern.Length - 8);
            }
            if (pattern.Contains("*") || pattern.Contains("#") || pattern.Contains("?"))
            {
                pattern = pattern.Replace(".", "\\.");
                pattern = pattern.Replace("*", ".*");
                pattern = pattern.Replace("#", "\\d+");
                pattern = pattern.Replace("?", ".+");
                pattern = pattern.Replace("[", "\\[");
                pattern = pattern.Replace("]", "\\]");
                return "^" + pattern + "$";
            }
            return null;
        }
    }
}
