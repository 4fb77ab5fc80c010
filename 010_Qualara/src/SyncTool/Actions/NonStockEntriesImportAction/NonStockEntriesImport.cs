/*
 * Reads source rows and creates non-stock appendices with their entries; no destination rows are
 * fetched, so every source row reaches PersistNew as new. GetSourceList keeps rows that have an
 * external reference and keys them by reference and line number. PersistNew looks up all products,
 * suppliers and customers of the batch in bulk. It groups rows into appendices, skips rows whose
 * references are not found, and creates one appendix per group that still has entries. Skipped
 * rows are tallied in _missing across batches, so WarnMissingReferences gives the totals only when
 * called after persisting.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using static Qualara.SyncTool.Actions.NonStockEntriesImportAction.NonStockEntriesImportAction;

namespace Qualara.SyncTool.Actions.NonStockEntriesImportAction;

/// <summary>
/// Adds the rows of the source as non-stock entries: the rows of one external reference (and organizational unit,
/// supplier and customer) become one non-stock appendix. Entries are only ever added; existing ones are not looked
/// up. A row whose product, organizational unit, supplier or customer is not found is left out and counted, see
/// <see cref="WarnMissingReferences"/>.
/// </summary>
public class NonStockEntriesImport : BaseEntityImportV2<ExternalNonStockEntry, ExtendedNonStockEntry, BaseModificationInfo, NonStockEntriesImportOptions>
{
    private readonly INonStockEntryApiServiceClient _nonStockEntryApiServiceClient;
    private readonly IProductApiServiceClient _productApiServiceClient;
    private readonly IActorApiServiceClient _actorApiServiceClient;
    /// <summary>
    /// The count of skipped rows per kind of missing reference, keyed by the column-name constant
    /// that the check in PersistNew picked.
    /// </summary>
    private readonly Dictionary<string, int> _missing = new(StringComparer.OrdinalIgnoreCase);

    public NonStockEntriesImport(ModelController modelController, NonStockEntriesImportOptions importOptions)
        : base(modelController, importOptions)
    {
        _nonStockEntryApiServiceClient = AppContainer.Resolve<INonStockEntryApiServiceClient>();
        _productApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
        _actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
    }

    // The entries of a non-stock appendix are not read back by external reference.
    protected override bool FindsExistingRows => false;

    protected override Dictionary<string, ExternalNonStockEntry> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
    {
        // The callback fills each row from the reader and returns whether the row has an external
        // reference.
        var rows = _oleDbDataRetriever.Process((reader, row) =>
        {
            row.ExternalReference = reader.GetStringOrNull(ExternalReference);
            // A missing line number becomes 0, so such rows under the same reference share one
            // identifier, such as "R1@0".
            row.LineNumber = reader.GetIntOrNull(LineNumber) ?? 0;
            row.OrganizationalUnit = reader.GetStringOrNull(OrganizationalUnit);
            row.RegistrationDate = reader.GetDateTimeOrNull(RegistrationDate);
            // An empty product column falls back to the default product identifier of the import
            // options.
            row.ProductIdentifier = reader.GetStringOrNull(ProductIdentifier) ?? _importOptions.DefaultProductIdentifier;
            row.VariantIdentifier = reader.GetStringOrNull(VariantIdentifier);
            row.ProductInstanceIdentifier = reader.GetStringOrNull(ProductInstanceIdentifier);
            // Empty cost price, discount and quantity become 0, while an empty sales price stays
            // null.
            row.CostPrice = reader.GetDecimalOrNull(CostPrice) ?? 0;
            row.SalesPrice = reader.GetDecimalOrNull(NonStockEntriesImportAction.SalesPrice);
            row.DiscountPerUnit = reader.GetDecimalOrNull(DiscountPerUnit) ?? 0;
            row.Quantity = reader.GetDecimalOrNull(Quantity) ?? 0;
            row.SupplierIdentifier = reader.GetStringOrNull(SupplierIdentifier);
            row.CustomerIdentifier = reader.GetStringOrNull(CustomerIdentifier);
            row.Description = reader.GetStringOrNull(Description);
            return !string.IsNullOrEmpty(row.ExternalReference);
        }, out moreRows);

        return RemoveDuplicates(rows, allIdentifiersInSource).ToDictionary(GetSourceIdentifier);
    }

    /// <summary>
    /// Always empty, so no source row is matched to an existing entry.
    /// </summary>
    protected override IList<ExtendedNonStockEntry> GetDestinationList(HashSet<string> identifiersToFetch) => [];

    protected override string GetDestinationIdentifier(ExtendedNonStockEntry dest) => dest.ExternalReference;

    protected override string GetSourceIdentifier(ExternalNonStockEntry src) => $"{src.ExternalReference}@{src.LineNumber}";

    protected override void GetModificationInfo(ExternalNonStockEntry source, ExtendedNonStockEntry destination, BaseModificationInfo modificationModel)
    {
    }

    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalNonStockEntry> sources)
    {
        var results = new Dictionary<string, OperationResult>();
        // One bulk request per batch; only products found successfully are in the map, keyed
        // case-insensitively.
        var products = Lookup(sources.Select(it => it.ProductIdentifier), identifiers => _productApiServiceClient
            .GetProductsByIdentifiers(new GetProductsByIdentifiersRequest { Identifiers = identifiers }).UnwrapValue());
        var suppliers = Actors(sources.Select(it => it.SupplierIdentifier), "Supplier");
        var customers = Actors(sources.Select(it => it.CustomerIdentifier), "Customer");

        // Rows with the same reference but a different unit, supplier or customer become separate
        // appendices.
        foreach (var appendix in sources.GroupBy(it => (it.ExternalReference, it.OrganizationalUnit, it.SupplierIdentifier, it.CustomerIdentifier)))
        {
            var (reference, unit, supplier, customer) = appendix.Key;
            // A blank unit falls back to the step's organizational unit by id; otherwise the unit
            // is matched by trimmed display name, ignoring case. SingleOrDefault throws when two
            // units match.
            var organizationalUnit = string.IsNullOrWhiteSpace(unit) ? OrgUnits.SingleOrDefault(it => it.Id == OrganizationalUnitId)
                : OrgUnits.SingleOrDefault(it => string.Equals(it.DisplayName, unit.Trim(), StringComparison.CurrentCultureIgnoreCase));
            var entries = new List<NonStockProductNonStockEntryModel>();
            var rows = new List<ExternalNonStockEntry>();
            foreach (var row in appendix)
            {
                var product = products.GetValueOrDefault(row.ProductIdentifier ?? "");
                // Only the first missing reference in this order is counted per row. Because the
                // unit is shared by the group, a group with an unknown unit counts all its rows
                // under OrganizationalUnit.
                var missing = organizationalUnit == null ? OrganizationalUnit
                    : product == null ? ProductIdentifier
                    : supplier != null && !suppliers.ContainsKey(supplier) ? SupplierIdentifier
                    : customer != null && !customers.ContainsKey(customer) ? CustomerIdentifier
                    : null;
                if (missing != null)
                {
                    _missing[missing] = _missing.GetValueOrDefault(missing) + 1;
                    var result = new OperationResult { Skipped = true };
                    result.Warnings.Add($"{missing} not found.");
                    // A skipped row gets a result with a warning, so it is reported and not
                    // created.
                    results[GetSourceIdentifier(row)] = result;
                    continue;
                }
                // The variant is matched by exact identifier; when none matches, or the product
                // has no variants, VariantId is null.
                entries.Add(new NonStockProductNonStockEntryModel
                {
                    StockItem = new StockItem
                    {
                        ProductId = product.Id,
                        VariantId = product.Variants?.FirstOrDefault(it => it.Identifier == row.VariantIdentifier)?.Id,
                    },
                    ProductKind = product.Kind,
                    Quantity = row.Quantity,
                    CostPrice = row.CostPrice,
                    SalesPrice = row.SalesPrice,
                    DiscountPerUnit = row.DiscountPerUnit,
                    Description = row.Description == null ? null : Optional.New(row.Description),
                    RegistrationDate = row.RegistrationDate.HasValue ? Optional.New(row.RegistrationDate.Value) : null,
                });
                rows.Add(row);
            }
            // When every row of the group was skipped, no appendix is created.
            if (entries.Count == 0)
            {
                continue;
            }

            // organizationalUnit is non-null here because rows are only kept after it was found.
            // The supplier and customer lookups cannot miss, because those rows were skipped
            // earlier.
            var response = _nonStockEntryApiServiceClient.CreateNonStockAppendixWithEntries(new CreateNonStockAppendixWithEntriesCommand
            {
                OrganizationalUnitId = organizationalUnit!.Id,
                ExternalReference = Optional.New(new ExternalNonStockAppendixReferenceModel { SourceType = "SyncTool", SourceIdentifier = Optional.New<string?>(reference) }),
                SupplierActorId = supplier == null ? null : Optional.New(suppliers[supplier]),
                CustomerActorId = customer == null ? null : Optional.New(customers[customer]),
                NonStockProductModels = Optional.New<IList<NonStockProductNonStockEntryModel>>(entries),
            });
            // All kept rows of the appendix share one outcome, and the error of a failed call is
            // added to each.
            foreach (var row in rows)
            {
                var result = new OperationResult();
                if (response.IsFailed)
                {
                    result.Add(response.Error);
                }
                results[GetSourceIdentifier(row)] = result;
            }
        }
        return results;
    }

    /// <summary>One warning per kind of reference that left rows out, with their count.</summary>
    public void WarnMissingReferences()
    {
        // One warning per kind; the order follows the dictionary's enumeration.
        foreach (var (reference, count) in _missing)
        {
            Model.AddWarning($"{count} row(s) left out: their {reference} was not found.");
        }
    }

    /// <summary>
    /// Drops blank identifiers and duplicates, makes a single fetch, and keeps only successful
    /// results. No fetch is made when nothing is left.
    /// </summary>
    private static Dictionary<string, Product> Lookup(IEnumerable<string?> identifiers, Func<List<string>, IEnumerable<KeyedResult<string, Product>>> fetch)
    {
        var wanted = identifiers.Where(it => !string.IsNullOrWhiteSpace(it)).Select(it => it!).Distinct().ToList();
        return wanted.Count == 0 ? new() : fetch(wanted).Where(it => it.ResultCode == GetResultCode.Success)
            .ToDictionary(it => it.Key, it => it.UnwrapValue(), StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Follows the Lookup pattern, with the role system name restricting the actors and each
    /// identifier mapped to the actor id.
    /// </summary>
    private Dictionary<string, int> Actors(IEnumerable<string?> identifiers, string role)
    {
        var wanted = identifiers.Where(it => !string.IsNullOrWhiteSpace(it)).Select(it => it!).Distinct().ToList();
        return wanted.Count == 0 ? new() : _actorApiServiceClient.GetActorsByIdentifiersCompat(new GetActorsByIdentifiersRequest { Identifiers = wanted, RoleSystemName = role })
            .UnwrapValue().Where(it => it.ResultCode == GetResultCode.Success)
            .ToDictionary(it => it.Key, it => it.UnwrapValue().Id, StringComparer.OrdinalIgnoreCase);
    }
}
