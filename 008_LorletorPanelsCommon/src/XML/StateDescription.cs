/*
 * Holds the text fields that describe a network item's state and turns them into display lines: a
 * title, lines for the item itself, and lines summarizing its children. Blank fields are dropped
 * at each step, so callers can leave any field null or empty without producing empty lines.
 */
using Lorletor.Panels.Common.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Lorletor.Panels.Common.XML
{
    public class StateDescription
    {
        public string Text { get; set; }
        public string Type { get; set; }
        public string LocationShort { get; set; }
        public string LocationLong { get; set; }
        public string State { get; set; }
        public string StateEvent { get; set; }
        public string StateTime { get; set; }
        public string Values { get; set; }
        public string StateCounts { get; set; }
        public string ChildrenStateCounts { get; set; }
        public List<StateDescription> Children { get; set; }
        public int ExtraChildren { get; set; }

        /// <summary>
        /// Gets the network item.
        /// </summary>
        public NetworkItem Item { get; }

        public StateDescription(NetworkItem item)
        {
            Item = item;
            Children = new List<StateDescription>();
        }

        /// <summary>
        /// Joins the state counts and values with the separator, skipping blanks. If both are empty
        /// the result is an empty string, which GenerateLines then drops.
        /// </summary>
        public string GenerateStatusLine()
        {
            return string.Join(Resources.AVSeparator, new[] { StateCounts, Values }.Where(r => !string.IsNullOrEmpty(r)));
        }

        public void GenerateLines(out string title, out string[] thisLines, out string[] childrenLines)
        {
            if (!string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(Type)) title = string.Format(Resources.TextBracketText, Text, Type);
            else if (!string.IsNullOrEmpty(Text)) title = Text;
            else if (!string.IsNullOrEmpty(Type)) title = Type;
            else title = string.Empty;

            var lines = new List<string>();
            if (!string.IsNullOrEmpty(LocationLong)) lines.Add(LocationLong);
            // When the item's significant state is OK, State is shown and the time is left out.
            // Otherwise StateEvent is shown, followed by StateTime if present. Item and its
            // SignificantState are dereferenced here, so both must be non-null.
            lines.Add(string.Join(Resources.StateLineSep, new[]
            {
                Item.SignificantState.State == NetworkStatus.STATE.OK ? State : StateEvent,
                !string.IsNullOrEmpty(StateTime) && Item.SignificantState.State != NetworkStatus.STATE.OK ? StateTime : null,
            }.Where(r => !string.IsNullOrEmpty(r))));
            lines.Add(GenerateStatusLine());

            thisLines = lines.Where(r => !string.IsNullOrEmpty(r)).ToArray();

            lines.Clear();
            if (!string.IsNullOrEmpty(ChildrenStateCounts)) lines.Add(ChildrenStateCounts);
            // Each child adds one line from its event, time and long location only. A child with
            // all three blank gives an empty string, which the filter below removes.
            foreach (var c in Children)
                lines.Add(string.Join(Resources.ChildLineSep, new[]
                {
                    c.StateEvent,
                    c.StateTime,
                    c.LocationLong,
                }.Where(r => !string.IsNullOrEmpty(r))));
            // ExtraChildren counts children not listed in Children. For example, a value of 3 adds
            // one message line formatted with 3, and a value of 0 adds nothing.
            if (ExtraChildren > 0) lines.Add(string.Format(Resources.ExtraStatesMessage, ExtraChildren));

            childrenLines = lines.Where(r => !string.IsNullOrEmpty(r)).ToArray();
        }
    }
}
