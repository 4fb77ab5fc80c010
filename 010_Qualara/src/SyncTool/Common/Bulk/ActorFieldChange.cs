/*
 * Sets one field on each actor's own record, so IsPerOrgUnit is false here. All field-specific
 * work goes through the catalog: normalizing the typed text, rendering a row's current value, and
 * turning the value into either an update contract or a problem message. Plan compares the
 * rendered current text with the normalized target. ApplyOne sends the update through
 * client.UpdateActor or, when there is no update, returns the problem text as the row's outcome.
 */
using Qualara.Actors.Web.ServiceClients;
using System.Linq;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>Sets one property of every actor's own actor record.</summary>
    public sealed class ActorFieldChange : ActorBulkChange
    {
        public int? FieldId { get; set; }

        public string Value { get; set; }

        public override bool IsPerOrgUnit => false;

        /// <summary>
        /// A blank or whitespace-only value is described as clearing the field instead of setting
        /// it.
        /// </summary>
        public override string Describe(ActorBulkCatalog catalog, System.Func<string, string> text)
            => FieldId is int id
                ? string.IsNullOrWhiteSpace(Value)
                    ? string.Format(text("BulkChangeAttributeClearFormat"), catalog.FieldName(id))
                    : string.Format(text("BulkChangeAttributeSetFormat"), catalog.FieldName(id), catalog.NormalizeFieldText(id, Value))
                : string.Empty;

        public override string Validate(ActorBulkCatalog catalog, System.Func<string, string> text)
        {
            // An id the catalog cannot resolve is rejected before FieldUpdate is tried, so
            // FieldUpdate only sees known fields.
            if (FieldId is not int id || catalog.Field(id) == null)
            {
                return text("BulkChangeAttributeNone");
            }
            // Only the problem is used here; the update is discarded and built again by the same
            // call in ApplyOne.
            var (_, problem) = catalog.FieldUpdate(id, Value);
            return problem == null ? null : string.Format(text("BulkChangeAttributeInvalidFormat"), Value, problem);
        }

        public override System.Collections.Generic.IReadOnlyList<BulkPlanItem> Plan(ActorBulkClient client, ActorBulkCatalog catalog,
            System.Collections.Generic.IReadOnlyList<ActorRow> rows, System.Func<string, string> text, System.Threading.CancellationToken cancellationToken)
        {
            if (FieldId is not int id)
            {
                throw new System.InvalidOperationException("No field chosen.");
            }
            var after = catalog.NormalizeFieldText(id, Value);
            return rows
                .Select(row =>
                {
                    var before = catalog.FieldText(row, id);
                    // The comparison is ordinal, so case counts: a current "abc" against a target
                    // "ABC" is marked as changed.
                    return new BulkPlanItem(row, !string.Equals(before, after, System.StringComparison.Ordinal), before, after);
                })
                .ToList();
        }

        protected override string ApplyOne(ActorBulkClient client, ActorBulkCatalog catalog, ActorRow row)
        {
            // A non-null update is sent; otherwise the problem text becomes the row's result and
            // no service call is made.
            var (update, problem) = catalog.FieldUpdate(FieldId.GetValueOrDefault(), Value);
            return update != null
                ? client.UpdateActor(row.Id, new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Actor>> { update })
                : problem;
        }
    }
}
