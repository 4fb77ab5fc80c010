/*
 * Moves each selected actor into one chosen category. Describe and Validate build user-facing text
 * through the supplied lookup. Plan compares each row's current category system name with the
 * chosen one to build a before/after preview. ApplyOne looks the system name up again and writes
 * it onto the debtor or creditor category command that the client passes to its callback. Plan
 * throws when no category is set, so Validate is expected to have passed first.
 */
using Qualara.Core.Contract.Api;
using System.Linq;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>Moves the actors to a category.</summary>
    public sealed class ActorCategoryChange : ActorBulkChange
    {
        public int? CategoryId { get; set; }

        public override bool IsPerOrgUnit => true;

        public override string Describe(ActorBulkCatalog catalog, System.Func<string, string> text)
            => CategoryId is int id ? string.Format(text("BulkChangeCategoryFormat"), catalog.CategoryName(id)) : string.Empty;

        public override string Validate(ActorBulkCatalog catalog, System.Func<string, string> text)
            => CategoryId is int id && catalog.CategorySystemName(id) != null ? null : text("BulkChangeCategoryNone");

        public override System.Collections.Generic.IReadOnlyList<BulkPlanItem> Plan(ActorBulkClient client, ActorBulkCatalog catalog,
            System.Collections.Generic.IReadOnlyList<ActorRow> rows, System.Func<string, string> text, System.Threading.CancellationToken cancellationToken)
        {
            if (CategoryId is not int id)
            {
                throw new System.InvalidOperationException("No category chosen.");
            }
            var systemName = catalog.CategorySystemName(id);
            // The changed flag compares system names, while the before and after texts are display
            // names; a row already in the category is listed but marked unchanged.
            return rows
                .Select(row => new BulkPlanItem(row, row.CategorySystemName != systemName, row.CategoryName, catalog.CategoryName(id)))
                .ToList();
        }

        protected override string ApplyOne(ActorBulkClient client, ActorBulkCatalog catalog, ActorRow row)
        {
            // GetValueOrDefault turns an unset id into 0; if the catalog has no system name for
            // the resulting id, the row fails with an exception before any call is made.
            var systemName = catalog.CategorySystemName(CategoryId.GetValueOrDefault())
                ?? throw new System.InvalidOperationException("No category chosen.");
            return client.UpdateCategoryRecord(row.Id, command =>
            {
                // Commands of any other type pass through untouched, because only these two
                // command types carry a category system name.
                switch (command)
                {
                    case Qualara.Accounting.Web.ServiceClients.UpdateActorsDebtorCategoryCommand debtor:
                        debtor.DebtorCategorySystemName = systemName.ToOptionalNullableRefType();
                        break;
                    case Qualara.Accounting.Web.ServiceClients.UpdateActorsCreditorCategoryCommand creditor:
                        creditor.CreditorCategorySystemName = systemName.ToOptionalNullableRefType();
                        break;
                }
            });
        }
    }
}
