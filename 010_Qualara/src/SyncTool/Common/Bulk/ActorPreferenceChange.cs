/*
 * Sets, or clears back to the category's value, one preference picked by key from the role's
 * preference list. The lookup is repeated on every call and yields null for an unknown key:
 * Describe then returns empty text, Validate returns an error, and Plan and ApplyOne throw. Plan
 * reads override records for all rows in one call and derives each row's current state through the
 * preference's reader. ApplyOne hands the normalized value and Inherit flag to the preference's
 * writer inside client.UpdateCategoryRecord.
 */
using Qualara.Core.Contract.Api;
using System.Linq;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>Sets (or clears, falling back to what the category provides) one preference per actor.</summary>
    public sealed class ActorPreferenceChange : ActorBulkChange
    {
        public string PreferenceKey { get; set; }

        public bool Inherit { get; set; }

        public string Value { get; set; }

        public override bool IsPerOrgUnit => true;

        public ActorPreference Preference(ActorBulkCatalog catalog)
            => ActorPreferences.For(catalog.Role).FirstOrDefault(it => it.Key == PreferenceKey);

        public override string Describe(ActorBulkCatalog catalog, System.Func<string, string> text)
        {
            var preference = Preference(catalog);
            if (preference == null)
            {
                return string.Empty;
            }
            // The preference's display name comes from the text key "BulkPref_" followed by the
            // preference key.
            var name = text("BulkPref_" + preference.Key);
            return Inherit
                ? string.Format(text("BulkChangePreferenceInheritFormat"), name)
                : string.Format(text("BulkChangePreferenceSetFormat"), name, preference.Label(catalog, preference.Normalize(Value), text));
        }

        public override string Validate(ActorBulkCatalog catalog, System.Func<string, string> text)
        {
            var preference = Preference(catalog);
            if (preference == null)
            {
                return text("BulkChangePreferenceNone");
            }
            // The value is checked only when not inheriting, because inheriting discards it.
            return Inherit || preference.IsValid(catalog, Value, text)
                ? null
                : string.Format(text("BulkChangePreferenceInvalidFormat"), Value);
        }

        public override System.Collections.Generic.IReadOnlyList<BulkPlanItem> Plan(ActorBulkClient client, ActorBulkCatalog catalog,
            System.Collections.Generic.IReadOnlyList<ActorRow> rows, System.Func<string, string> text, System.Threading.CancellationToken cancellationToken)
        {
            var preference = Preference(catalog) ?? throw new System.InvalidOperationException("No preference chosen.");
            // Rows with no override record come back as inherited, because Read treats a missing
            // record that way.
            var overrides = client.ReadOverrides(rows.Select(it => it.Id).ToList(), cancellationToken);
            var target = preference.Normalize(Value);
            var fromCategory = text("BulkPrefFromCategory");
            return rows
                .Select(row =>
                {
                    var (inherited, current) = preference.Read(overrides.TryGetValue(row.Id, out var record) ? record : null);
                    var before = inherited ? fromCategory : preference.Label(catalog, current, text);
                    var after = Inherit ? fromCategory : preference.Label(catalog, target, text);
                    // When inheriting, only rows that hold an own value change. When setting, an
                    // inherited row always counts as changed, even if the category gives the same
                    // value, and an own value changes only if it differs ordinally: own "5" with
                    // target "5" stays unchanged.
                    var changed = Inherit ? !inherited : (inherited || !string.Equals(current, target, System.StringComparison.Ordinal));
                    return new BulkPlanItem(row, changed, before, after);
                })
                .ToList();
        }

        protected override string ApplyOne(ActorBulkClient client, ActorBulkCatalog catalog, ActorRow row)
        {
            var preference = Preference(catalog) ?? throw new System.InvalidOperationException("No preference chosen.");
            var value = preference.Normalize(Value);
            // Write nulls the value when Inherit is set, so the normalized value matters only when
            // setting.
            return client.UpdateCategoryRecord(row.Id, command => preference.Write(command, Inherit, value));
        }
    }
}
