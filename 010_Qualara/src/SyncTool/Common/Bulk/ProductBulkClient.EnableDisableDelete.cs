/*
 * Builds and applies bulk changes that enable, disable or delete products and archive or delete
 * persons and organisations. Each change gives a heading key through Describe and returns null
 * from Validate. Its Plan asks the client about all rows in one go and turns each row into a
 * BulkPlanItem: the row, whether it is selected, its state before and after as text, and a reason
 * when it is skipped. Product enable and disable send one model update per product. Deletes and
 * archives call the client directly from ApplyOne. The two delete changes keep the text lookup
 * from their last Plan, so running Plan before applying gives localised trails and errors.
 */
namespace Qualara.SyncTool.Common.Bulk
{
    using Qualara.Core.Contract.Api.Commands;
    using Qualara.Inventory.Web.ServiceClients;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    public sealed partial class ProductBulkClient : IThrottledBulkClient
    {
    }

    /// <summary>
    /// Enables disabled products.
    /// </summary>
    public sealed class ProductEnableChange : ProductBulkChange
    {
        public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
        {
            return text("BulkChangeEnableProducts");
        }

        /// <summary>
        /// Always returns null; enabling reads nothing from the catalog, so there is no setting to
        /// reject.
        /// </summary>
        public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text)
        {
            return null;
        }

        /// <summary>
        /// A single Disabled call covers all product ids; PlanFor then works only on the returned
        /// set and needs no client.
        /// </summary>
        public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog, IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
        {
            return PlanFor(products, client.Disabled(products.Select(it => it.Id).ToList(), cancellationToken), text);
        }

        internal static IReadOnlyList<BulkPlanItem> PlanFor(IReadOnlyList<ProductRow> products, ISet<int> disabled, Func<string, string> text)
        {
            // Only products in the disabled set are selected. For example, with disabled = {7},
            // product 7 becomes selected with Disabled to Active, and product 8 stays unselected
            // with Active to Active and no reason.
            return products.Select(it => disabled.Contains(it.Id) ? new BulkPlanItem(it, true, text("BulkStateDisabled"), text("BulkStateActive"), null) : new BulkPlanItem(it, false, text("BulkStateActive"), text("BulkStateActive"), null)).ToList();
        }

        /// <summary>
        /// The catalog is not used; every product gets the same single EnableProductModelUpdate.
        /// </summary>
        protected override List<IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog)
        {
            return new List<IModelUpdateContract<ProductUpdateModel>> { new EnableProductModelUpdate() };
        }
    }

    /// <summary>
    /// Disables products that are not in use.
    /// </summary>
    public sealed class ProductDisableChange : ProductBulkChange
    {
        public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
        {
            return text("BulkChangeDisableProducts");
        }

        public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text)
        {
            return null;
        }

        public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog, IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
        {
            var ids = products.Select(it => it.Id).ToList();
            // Both lookups are made over the same id list before planning, so each product needs
            // no further calls.
            return PlanFor(products, client.Disabled(ids, cancellationToken), client.ActiveUsages(ids, cancellationToken), text);
        }

        internal static IReadOnlyList<BulkPlanItem> PlanFor(IReadOnlyList<ProductRow> products, ISet<int> disabled, IReadOnlyDictionary<int, List<string>> usages, Func<string, string> text)
        {
            return products.Select(it =>
            {
                // The disabled check runs first, so an already disabled product is skipped with no
                // reason even if it also has usages.
                if (disabled.Contains(it.Id))
                {
                    return new BulkPlanItem(it, false, text("BulkStateDisabled"), text("BulkStateDisabled"), null);
                }
                if (usages.TryGetValue(it.Id, out var transactions))
                {
                    // Each usage key is passed through text before joining. For example, usages[5]
                    // = two keys gives "A, B" in their localised forms, inserted into the
                    // BulkInUseFormat text as the reason.
                    return new BulkPlanItem(it, false, text("BulkStateActive"), text("BulkStateActive"), string.Format(text("BulkInUseFormat"), string.Join(", ", transactions.Select(text))));
                }
                // Reached only when a product is neither disabled nor in use; only these products
                // are selected for disabling.
                return new BulkPlanItem(it, true, text("BulkStateActive"), text("BulkStateDisabled"), null);
            }).ToList();
        }

        protected override List<IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog)
        {
            return new List<IModelUpdateContract<ProductUpdateModel>> { new DisableProductModelUpdate() };
        }
    }

    /// <summary>
    /// Deletes products. A product in use cannot be deleted; optionally such a product is disabled instead.
    /// </summary>
    public sealed class ProductDeleteChange : ProductBulkChange
    {
        /// <summary>
        /// When a product cannot be deleted, disables it instead of reporting a failure.
        /// </summary>
        public bool DisableWhenInUse { get; set; } = true;

        public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
        {
            // The heading follows DisableWhenInUse, so it matches what ApplyOneReporting will do
            // with products in use.
            return text(DisableWhenInUse ? "BulkChangeDeleteOrDisableProducts" : "BulkChangeDeleteProducts");
        }

        public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text)
        {
            return null;
        }

        public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog, IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
        {
            // ApplyOneReporting gets no text lookup of its own, so the one from this plan is kept
            // for the delete and disable messages.
            _text = text;
            return PlanFor(products, client.ActiveUsages(products.Select(it => it.Id).ToList(), cancellationToken), DisableWhenInUse, text);
        }

        internal static IReadOnlyList<BulkPlanItem> PlanFor(IReadOnlyList<ProductRow> products, IReadOnlyDictionary<int, List<string>> usages, bool disableWhenInUse, Func<string, string> text)
        {
            return products.Select(it =>
            {
                // A product in use is selected only when it may be disabled instead; the delete
                // call then refuses it and ApplyOneReporting disables it.
                if (usages.TryGetValue(it.Id, out var transactions))
                {
                    if (disableWhenInUse)
                    {
                        return new BulkPlanItem(it, true, text("BulkStateExists"), text("BulkStateDisabledInUse"), null);
                    }
                    return new BulkPlanItem(it, false, text("BulkStateExists"), text("BulkStateExists"), string.Format(text("BulkInUseFormat"), string.Join(", ", transactions.Select(text))));
                }
                // A product with no active usage is selected and planned to go from Exists to
                // Deleted.
                return new BulkPlanItem(it, true, text("BulkStateExists"), text("BulkStateDeleted"), null);
            }).ToList();
        }

        protected override string? ApplyOne(ProductBulkClient client, ProductBulkCatalog catalog, ProductRow product)
        {
            // Same path as the reporting variant, but only the error is passed on and the trail is
            // dropped.
            return ApplyOneReporting(client, catalog, product).Error;
        }

        protected override (string? Error, string? Trail) ApplyOneReporting(ProductBulkClient client, ProductBulkCatalog catalog, ProductRow product)
        {
            // The delete call gets the stored lookup, so its error text is localised the same way
            // as the plan.
            var (deleted, mayBeDisabled, error) = client.DeleteProduct(product.Id, _text);
            if (deleted)
            {
                return (null, _text("BulkStateDeleted"));
            }
            // When the failure is not one that disabling can resolve, or disabling is switched
            // off, the delete error is returned unchanged.
            if (!mayBeDisabled || !DisableWhenInUse)
            {
                return (error, null);
            }
            var disabled = client.Update(product.Id, new List<IModelUpdateContract<ProductUpdateModel>> { new DisableProductModelUpdate() });
            // A null result from Update counts as success and is reported as disabled in use.
            // Otherwise the update error replaces the delete error.
            return disabled == null ? (null, _text("BulkStateDisabledInUse")) : (disabled, null);
        }

        protected override List<IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog)
        {
            // Deleting runs through ApplyOne and ApplyOneReporting, which are overridden here to
            // call DeleteProduct, so this method only throws if it is reached.
            throw new NotSupportedException("A product is deleted with its own command (ApplyOne).");
        }

        // Text lookup of the last plan; returns the key itself until a plan has been made.
        private Func<string, string> _text = key => key;
    }

    /// <summary>
    /// Archives the persons or organisations of one role.
    /// </summary>
    public sealed class ActorArchiveChange : ActorBulkChange
    {
        public override bool IsPerOrgUnit => false;

        public override string Describe(ActorBulkCatalog catalog, Func<string, string> text)
        {
            return text("BulkChangeArchive_" + catalog.Role);
        }

        public override string? Validate(ActorBulkCatalog catalog, Func<string, string> text)
        {
            return null;
        }

        public override IReadOnlyList<BulkPlanItem> Plan(ActorBulkClient client, ActorBulkCatalog catalog, IReadOnlyList<ActorRow> rows, Func<string, string> text, CancellationToken cancellationToken)
        {
            var ids = rows.Select(it => it.Id).ToList();
            // Both lookups cover all ids, archived or not. WithBalance gives a set, and
            // ArchiveAllowed gives a per-id flag.
            var withBalance = client.WithBalance(ids, cancellationToken);
            var allowed = client.ArchiveAllowed(ids, cancellationToken);
            return rows.Select(row =>
            {
                // The checks run in order: already archived, then open balance, then permission.
                // Only the first match decides the row's plan item.
                if (row.IsArchived)
                {
                    return new BulkPlanItem(row, false, text("BulkStateArchived"), text("BulkStateArchived"), null);
                }
                if (withBalance.Contains(row.Id))
                {
                    return new BulkPlanItem(row, false, text("BulkStateActive"), text("BulkStateActive"), text("BulkArchiveHasBalance"));
                }
                // An id missing from allowed is treated like false. For example, if id 3 has no
                // entry, the row is not selected and gets the BulkArchiveNotAllowed reason.
                return allowed.TryGetValue(row.Id, out var value) && value
                    ? new BulkPlanItem(row, true, text("BulkStateActive"), text("BulkStateArchived"), null)
                    : new BulkPlanItem(row, false, text("BulkStateActive"), text("BulkStateActive"), text("BulkArchiveNotAllowed"));
            }).ToList();
        }

        protected override string? ApplyOne(ActorBulkClient client, ActorBulkCatalog catalog, ActorRow row)
        {
            return client.Archive(row.Id);
        }
    }

    /// <summary>
    /// Permanently deletes archived persons or organisations. Only an archived entity may be deleted,
    /// and only one that nothing still refers to.
    /// </summary>
    public sealed class ActorDeleteChange : ActorBulkChange
    {
        public override bool IsPerOrgUnit => false;

        /// <summary>
        /// Deletes in this change are applied one at a time, never in parallel.
        /// </summary>
        protected override int MaxParallel => 1;

        public override string Describe(ActorBulkCatalog catalog, Func<string, string> text)
        {
            return text("BulkChangeDelete_" + catalog.Role);
        }

        public override string? Validate(ActorBulkCatalog catalog, Func<string, string> text)
        {
            return null;
        }

        public override IReadOnlyList<BulkPlanItem> Plan(ActorBulkClient client, ActorBulkCatalog catalog, IReadOnlyList<ActorRow> rows, Func<string, string> text, CancellationToken cancellationToken)
        {
            _text = text;
            // Only archived ids are checked for blockers. Active rows are rejected in PlanFor
            // before any blocker lookup, so they need no entry.
            var ids = rows.Where(it => it.IsArchived).Select(it => it.Id).ToList();
            return PlanFor(rows, client.DeletionBlockers(ids, cancellationToken), text);
        }

        internal static IReadOnlyList<BulkPlanItem> PlanFor(IReadOnlyList<ActorRow> rows, IReadOnlyDictionary<int, List<string>> blockers, Func<string, string> text)
        {
            return rows.Select(row =>
            {
                if (!row.IsArchived)
                {
                    return new BulkPlanItem(row, false, text("BulkStateActive"), text("BulkStateActive"), text("BulkDeleteActorNotArchived"));
                }
                // Each blocker key is localised and joined with commas into the
                // BulkDeleteActorInUseFormat text. The row stays archived and unselected.
                if (blockers.TryGetValue(row.Id, out var trace))
                {
                    return new BulkPlanItem(row, false, text("BulkStateArchived"), text("BulkStateArchived"), string.Format(text("BulkDeleteActorInUseFormat"), string.Join(", ", trace.Select(text))));
                }
                // Only a row that is archived and has no blockers is selected, planned to go from
                // Archived to Deleted.
                return new BulkPlanItem(row, true, text("BulkStateArchived"), text("BulkStateDeleted"), null);
            }).ToList();
        }

        protected override string? ApplyOne(ActorBulkClient client, ActorBulkCatalog catalog, ActorRow row)
        {
            // Until Plan has run, _text returns each key unchanged, so delete messages would show
            // raw keys.
            return client.Delete(row.Id, _text);
        }

        // Text lookup of the last plan; returns the key itself until a plan has been made.
        private Func<string, string> _text = key => key;
    }
}
