using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai
{
    /// <summary>The phases a conversion run works in, in the order it must work them.</summary>
    public static class ConversionPhase
    {
        /// <summary>Master data - items, partners, master stock.</summary>
        public const string Master = "master";

        /// <summary>Period total postings - one plan per customer per period, all at same date.</summary>
        public const string Period = "period";

        /// <summary>Open items carried at the deadline - committed but not yet delivered, ordered or paid.</summary>
        public const string Open = "open";

        /// <summary>
        /// The phase a Sapera action belongs to. An explicit <paramref name="phase"/> wins; otherwise the
        /// action decides, and any action that is neither open nor a period total counts as master data.
        /// </summary>
        public static string Of(string phase, string saperaAction)
        {
            // A null action yields no phase, even when an explicit phase is given.
            if (saperaAction == null) return null;

            // An explicit phase is matched trimmed and case-insensitively, and only against the
            // three known names; any other value falls through to the action lookup.
            foreach (var known in new[] { Master, Period, Open })
            {
                if (string.Equals(phase?.Trim(), known, StringComparison.OrdinalIgnoreCase)) return known;
            }

            // Open is checked before period, so an action listed in both sets counts as open.
            // Unlisted actions, including empty ones, fall to master.
            if (OpenActions.Contains(saperaAction)) return Open;
            if (PeriodActions.Contains(saperaAction)) return Period;
            return Master;
        }

        /// <summary>Postings made on the first day of a period - stock and money already there.</summary>
        private static readonly HashSet<string> PeriodActions = new(StringComparer.OrdinalIgnoreCase)
        {
            "Stock draft entries", "Financial draft entries", "Non stock entries"
        };

        /// <summary>Lines still open, carried at the deadline with their own dates.</summary>
        private static readonly HashSet<string> OpenActions = new(StringComparer.OrdinalIgnoreCase)
        {
            // Value the customer owns, shown as an open amount.
            "Gift Cards", "Refund Coupons",
            // Open document lines.
            "Purchase Order", "Purchase Order Item", "Sales Order", "Sales Order Item",
            "Invoice", "Invoice Item", "Purchase Invoice", "Purchase Invoice Item"
        };
    }
}
