/*
 * Collects warnings and errors from a tree of ISanityCheckable settings. Analyse walks each root
 * in Settings depth-first and asks every node for its issues, passing the root the node belongs
 * to. It then replaces Issues with the combined list.
 */
using Lorletor.Utils;
using System.Collections.Generic;

namespace Lorletor.Utils
{
    public class SanityIssue
    {
        public enum ISSUETYPE
        {
            Warning,
            Error
        }

        public string Section { get; private set; }
        public string Location { get; private set; }
        public string Message { get; private set; }
        public ISanityCheckable Item { get; private set; }
        public ISSUETYPE Type { get; private set; }

        public SanityIssue(string section, string location, string message, ISanityCheckable item, ISSUETYPE type)
        {
            Section = section;
            Location = location;
            Message = message;
            Item = item;
            Type = type;
        }
    }

    public class SanityChecking
    {
        public ISanityCheckable[] Settings { get; set; }
        public SanityIssue[] Issues { get; set; }

        public SanityChecking() : this(new ISanityCheckable[] { }) { }

        public SanityChecking(ISanityCheckable settings) : this(new ISanityCheckable[] { settings }) { }

        public SanityChecking(ISanityCheckable[] settings)
        {
            // A null array becomes empty, and Analyse then finds no issues.
            Settings = settings ?? new ISanityCheckable[] { };
            Issues = new SanityIssue[] { };
        }

        /// <summary>
        /// Analyses for errors using the ISanityCheckable children of Settings.
        /// </summary>
        /// <returns>Issues found.</returns>
        public virtual bool Analyse()
        {
            var list = new List<SanityIssue>();
            foreach (var st in Settings)
                xAnalyse(list, st, st);
            Issues = list.ToArray();
            // Returns true when at least one issue was found. The issues themselves are read from
            // Issues.
            return Issues.Length > 0;
        }

        private void xAnalyse(List<SanityIssue> issues, ISanityCheckable topParent, ISanityCheckable settings)
        {
            // A node's own issues are added before its children's, so Issues lists them in
            // pre-order.
            issues.AddRange(settings.AnalyseSanity(topParent));
            foreach (var child in settings.GetSanityCheckableChildren())
                xAnalyse(issues, topParent, child);
        }
    }
}
