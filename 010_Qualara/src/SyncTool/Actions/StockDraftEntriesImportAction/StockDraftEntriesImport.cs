/*
 * Imports stock rows from an OLE DB source into an existing stock draft as draft entries. Init
 * loads all product locations and finds the draft by display name, and StartSync can empty that
 * draft first. For each batch of new rows, BeforePersist looks up every bar code or identifier,
 * plus its equivalent UPN forms, and caches the owning products, variants and instances.
 * PersistNew then builds one create-entry command per resolvable row, with an appendix number,
 * location and cost price, and sends them all in a single inventory batch. It maps each outcome
 * back to its source row. No destination rows are ever fetched, so updates and deletes do nothing.
 */
using System.Diagnostics.CodeAnalysis;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.ProductLocationsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System.Data;
using Qualara.SyncTool.Actions.ProductCategoriesImportAction;
using Qualara.SyncTool.Actions.ProductsImportAction;

namespace Qualara.SyncTool.Actions.StockDraftEntriesImportAction;

public class StockDraftEntriesImport : BaseEntityImportV2<ExternalProductStock, ProductStockExt,
    StockModifications, StockImportOptions>
{
    private readonly IStockAppendiciesApiServiceClient _appendixApi;
    private readonly IInventoryBarCodeApiServiceClient _barCodeApiServiceClient;
    private readonly IInventoryBatchApiServiceClient _inventoryBatchApiServiceClient;
    private readonly IProductApiServiceClient _productApiServiceClient;
    private readonly IProductInstanceApiServiceClient _productInstancesApiServiceClient;
    private readonly IProductVariantApiServiceClient _productVariantApiServiceClient;

    private readonly IStockDraftApiServiceClient _stockDraftApi;

    /// <summary>
    /// Bar code to owner descriptor, matched case-insensitively and refilled for each persisted
    /// batch. A value can be null when the service knows no owner for a code.
    /// ResolveIdentifiersByUpnVariant also adds alias keys here, so PersistNew can look rows up by
    /// their raw identifier.
    /// </summary>
    private readonly Dictionary<string, InventoryBarCodeOwnerDescriptor> _productBarCodeOwnerDescriptors = new(StringComparer.InvariantCultureIgnoreCase);
    /// <summary>
    /// Caches keyed by entity id, filled in BeforePersist and read in PersistNew to turn a variant
    /// or instance owner into its product.
    /// </summary>
    private readonly Dictionary<int, ProductInstance> _productInstances = [];
    private readonly Dictionary<int, ProductPageEntry> _products = [];
    private readonly Dictionary<int, ProductVariant> _variants = [];
    /// <summary>
    /// Appendix number chosen for the row PersistNew is currently building; it is reassigned for
    /// every row before the command is created.
    /// </summary>
    private int? _appendixNumber;
    /// <summary>
    /// Set by ResolveDraft during Init; StartSync throws when it is still null, so later steps can
    /// dereference it.
    /// </summary>
    private StockDraftInfo? _draft;
    /// <summary>
    /// Sequential row id that becomes each row's source identifier. It starts at 1 and is never
    /// reset, so ids stay unique for the life of this instance.
    /// </summary>
    private int _idCounter = 1;

    /// <summary>
    /// Maps a source alternative appendix number to the appendix created for it. Unlike the caches
    /// above, it is not cleared in BeforePersist, so rows that share an alternative number share
    /// one appendix across batches. Keys are compared ordinally.
    /// </summary>
    private Dictionary<string, int> _alternativeAppendixNumberToMisaviaAppendixNumber = [];

    /// <summary>
    /// All locations, loaded once in Init and searched by display name for every row.
    /// </summary>
    private IEnumerable<ProductLocation> _locations;

#pragma warning disable IDE0052 // Remove unread private members
    private int _emptyAlternativeAppendixNumberCounter;
#pragma warning restore IDE0052 // Remove unread private members

    public StockDraftEntriesImport(ModelController modelController, StockImportOptions importOptions) : base(
        modelController, importOptions)
    {
        // Size of each bar code lookup chunk, and the page Count sent when product page entries
        // are requested.
        _chunkSize = 100;

        _stockDraftApi = AppContainer.Resolve<IStockDraftApiServiceClient>();
        _inventoryBatchApiServiceClient = AppContainer.Resolve<IInventoryBatchApiServiceClient>();
        _productApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
        _appendixApi = AppContainer.Resolve<IStockAppendiciesApiServiceClient>();
        _barCodeApiServiceClient = AppContainer.Resolve<IInventoryBarCodeApiServiceClient>();
        _productApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
        _productVariantApiServiceClient = AppContainer.Resolve<IProductVariantApiServiceClient>();
        _productInstancesApiServiceClient = AppContainer.Resolve<IProductInstanceApiServiceClient>();
    }

    protected override Dictionary<string, ExternalProductStock> GetSourceList(out bool moreRows,
        HashSet<string> allIdentifiersInSource)
    {
        moreRows = false;

        // Each record is filled by the callback, and the result is keyed by the row's sequential
        // Id as a string. moreRows gets its final value from Process, not from the assignment
        // above.
        return _oleDbDataRetriever
            .Process(new ProcessRecord<ExternalProductStock>((reader, productStock) =>
            {
                productStock.Id = _idCounter++;

                // A non-empty Identifier column wins. The BarCodeOrIdentifier column is used only
                // when Identifier is null or empty after cleaning, and only that fallback is
                // trimmed first.
                var scanOrIdentifier = ProductsUtils.FixNotValidIdentifierChars(StripExcelTextGuard(reader.GetStringOrNull("Identifier")));
                productStock.BarCodeOrIdentifier =
                    !string.IsNullOrEmpty(scanOrIdentifier)
                        ? scanOrIdentifier
                        : StripExcelTextGuard(reader.GetStringOrNull("BarCodeOrIdentifier")?.Trim());
                // A missing stock count falls back to the reader's default value, and a missing
                // date falls back to the current local time.
                productStock.StockCount = reader.GetDecimalOrDefault("StockCount");
                productStock.StockDate = reader.GetDateTimeOrNull("StockDate") ?? DateTime.Now;
                productStock.Location = StripExcelTextGuard(reader.GetStringOrNull("Location"));
                // A null cost price is kept null here so PersistNew can substitute the product's
                // own cost price.
                productStock.CostPrice = reader.GetDecimalOrNull("CostPrice", 2);
                productStock.Description = reader.GetStringOrNull("Description")?.Trim();
                productStock.SerialNumber = StripExcelTextGuard(reader.GetStringOrNull("SerialNumber")?.Trim());
                // Read raw, without trimming or guard stripping, so it must match exactly when
                // PersistNew groups rows by it.
                productStock.AltAppendixNumber = reader.GetStringOrNull("AltAppendixNumber");

                // The callback returns whether the row produced an identifier, which can only be
                // false when both identifier columns are missing.
                return productStock.BarCodeOrIdentifier != null;
            }), out moreRows).ToDictionary(sl => sl.Id.ToString(), sl => sl);
    }

    //Remove Excel text-guard formatting ("=\"<text>\"") applied when an identifier was forced to text, preventing Excel from numeric coercion. Otherwise a string bar code identifier would be tagged as numeric
    [return: NotNullIfNotNull(nameof(value))]
    private static string? StripExcelTextGuard(string? value)
    {
        // Null and empty inputs come back unchanged, which keeps the NotNullIfNotNull contract.
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        // Only the guard check works on the trimmed text. A value without the guard is returned
        // untrimmed.
        var trimmed = value.Trim();
        // The length check keeps Substring valid. For example, "=\"00123\"" has length 8 and
        // becomes Substring(2, 5) = "00123", and "=\"\"" becomes an empty string.
        if (trimmed.StartsWith("=\"") && trimmed.EndsWith("\"") && trimmed.Length >= 3)
        {
            return trimmed.Substring(2, trimmed.Length - 3);
        }

        return value;
    }

    protected override void Init()
    {
        base.Init();

        // Locations are loaded once per import rather than per row, so any location created after
        // Init is not seen.
        ProductLocationsService service = AppContainer.Resolve<ProductLocationsService>();
        _locations = service.GetAllLocations();

        ResolveDraft();
    }

    private void ResolveDraft()
    {
        // First looks only at drafts of the current organizational unit. Name matching is exact
        // and case-sensitive, and the first match wins.
        var draftResp = _stockDraftApi.GetAllStockDraftsInfo(new GetAllStockDraftsInfoRequest()
            { OrganizationalUnitIds = Optional.ToOptionalIfAny(new[] { OrganizationalUnitId }) });
        var draftInfos = draftResp.UnwrapValue();
        _draft = draftInfos.FirstOrDefault(draft => draft.StockDraft.DisplayName == _importOptions.DraftName);
        if (_draft != null)
        {
            return;
        }

        // Falls back to an unfiltered request when the unit has no draft with that name. If this
        // also finds nothing, _draft stays null and StartSync fails.
        var res = _stockDraftApi.GetAllStockDraftsInfo(new GetAllStockDraftsInfoRequest());
        var info = res.UnwrapValue();
        _draft = info.FirstOrDefault(draft => draft.StockDraft.DisplayName == _importOptions.DraftName);
    }

    protected override void GetNewValues(ExternalProductStock source, StockModifications baseModificationInfo)
    {
        base.GetNewValues(source, baseModificationInfo);
        // Records the values written to the draft so they appear as new values in the modification
        // info. AltAppendixNumber and SalesPrice are not recorded.
        baseModificationInfo.AddNewInfo(nameof(source.Id), source.Id);
        baseModificationInfo.AddNewInfo(nameof(source.BarCodeOrIdentifier), source.BarCodeOrIdentifier);
        baseModificationInfo.AddNewInfo(nameof(source.StockCount), source.StockCount);
        baseModificationInfo.AddNewInfo(nameof(source.StockDate), source.StockDate);
        baseModificationInfo.AddNewInfo(nameof(source.Location), source.Location);
        baseModificationInfo.AddNewInfo(nameof(source.CostPrice), source.CostPrice);
        baseModificationInfo.AddNewInfo(nameof(source.SerialNumber), source.SerialNumber);
        baseModificationInfo.AddNewInfo(nameof(source.Description), source.Description);
    }

    protected override IList<ProductStockExt> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        // Always empty, so no source row can ever match an existing destination row.
        return [];
    }

    protected override bool FindsExistingRows => false;

    protected override string GetDestinationIdentifier(ProductStockExt dest)
    {
        return dest.Id.ToString();
    }

    protected override string GetSourceIdentifier(ExternalProductStock src)
    {
        // Uses the sequential Id, not the bar code, so two rows with the same bar code stay
        // separate entries.
        return src.Id.ToString();
    }

    /// <summary>
    /// Empty on purpose, because there is never an existing destination to compare against.
    /// </summary>
    protected override void GetModificationInfo(ExternalProductStock source, ProductStockExt destination,
        StockModifications baseModificationInfo)
    {
    }


    protected override void StartSync()
    {
        base.StartSync();
        // The missing-draft check runs before any clearing, so nothing is removed when the name
        // does not resolve.
        if (_draft == null)
        {
            throw new Exception("Cannot find draft with SystemName: " + _importOptions.DraftName);
        }

        if (!_importOptions.ClearDraft)
        {
            return;
        }

        //delete all previous draft entries from the draft 
        var cd = new ClearStockDraftCommand { StockDraftId = _draft.StockDraft.Id };
        // Removes every existing entry of the draft. A failed clear throws and stops the import
        // before any rows are written.
        var delRes = _stockDraftApi.ClearStockDraft(cd);

        if (delRes.IsFailed)
        {
            throw new Exception("Cannot clear draft");
        }

        Logger.Info($"Draft {_draft.StockDraft.DisplayName} cleared.");
    }

    protected override OperationResult BeforePersist(HashSet<ExternalProductStock> newEntities)
    {
        // Caches are rebuilt for each batch, so PersistNew only sees owners for the rows being
        // persisted now.
        _productBarCodeOwnerDescriptors.Clear();
        _products.Clear();
        _variants.Clear();
        _productInstances.Clear();
        _emptyAlternativeAppendixNumberCounter = 0;
        // Duplicates are removed case-sensitively here. The later case-insensitive Distinct also
        // merges the expanded UPN variants.
        var identifiers = newEntities
            .ToList(entity => entity.BarCodeOrIdentifier)
            .Distinct()
            .ToList();

        foreach (List<string> idBatch in identifiers
                     .SelectMany(BarCodeUpnVariants.GetEquivalentCodes) // Also query equivalent UPN/inserted-"0" variants so a stored bar code can be matched regardless of the form printed on the label.
                     .Distinct(StringComparer.InvariantCultureIgnoreCase)
                     .ToList()
                     .Split(_chunkSize)
                )
        {
            // One owner lookup per chunk of up to _chunkSize codes. Codes without an owner keep a
            // null descriptor through GetValueOrDefault.
            var inventoryBarCodeOwnersResponse = _barCodeApiServiceClient.GetInventoryBarCodeOwners(new GetInventoryBarCodeOwnersRequest
            {
                BarCodes = idBatch.ToList(),
            });

            var inventoryBarCodeOwners = inventoryBarCodeOwnersResponse.UnwrapValue()
                .Select(bco => new KeyValuePair<string, InventoryBarCodeOwnerDescriptor>(bco.Key, bco.GetValueOrDefault()))
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            var productEntityIds = inventoryBarCodeOwners.Where(bco => bco.Value is
                {
                    OwnerKind: BarCodeOwnerKind.Product
                }).Select(kvp => kvp.Value.EntityId).ToList();
            // Product owners are fetched straight away, and the out helper also stores them in
            // _products.
            GetProductPageEntries(productEntityIds, out var productPageEntries);

            var productVariantIds = inventoryBarCodeOwners.Where(bco => bco.Value is
                {
                    OwnerKind: BarCodeOwnerKind.ProductVariant
                }).Select(kvp => kvp.Value.EntityId).ToList();

            var productVariants = !productVariantIds.Any()
                ? new List<ProductVariant>()
                : _productVariantApiServiceClient
                    .GetProductVariants(new GetProductVariantsRequest { Ids = Optional.New<IList<int>>(productVariantIds) })
                    .UnwrapValue();

            // Products behind variants that were not already among the directly owned product ids.
            var productIdsFromVars = productVariants.ToList(pv => pv.Product.Id).Except(productEntityIds).ToList();

            var productInstanceIds = inventoryBarCodeOwners.Where(bco => bco.Value is
                {
                    OwnerKind: BarCodeOwnerKind.ProductInstance
                }).Select(kvp => kvp.Value.EntityId).ToList();

            // Instance lookups are skipped when the chunk has no instance owners, which avoids an
            // empty request.
            var productInstances = productInstanceIds.Any()
                ? _productInstancesApiServiceClient.GetProductInstancesByIds(new GetProductInstancesByIdsRequest
                    {
                        Ids = productInstanceIds.ToList(),
                    }).UnwrapValues()
                    .ToList()
                : [];

            var productIdsFromInstances = productInstances.ToList(inst => inst.Product.Id);

            // Collects the remaining product ids needed for variant and instance owners, and
            // leaves out any already cached in _products.
            var productIdsToFetch = productVariantIds.Union(productIdsFromInstances).Union(productIdsFromVars)
                .ToList()
                .Where(pid => !_products.ContainsKey(pid)).ToList();

            if (productIdsToFetch.Any())
            {
                productPageEntries =
                    GetProductPageEntries(_productApiServiceClient, productIdsToFetch);
            }
            else
            {
                productPageEntries = new List<ProductPageEntry>();
            }

            _products.AddRange(productPageEntries.ToDictionary(ppe => ppe.Product.Id, ppe => ppe));
            _variants.AddRange(productVariants.ToDictionary(pvp => pvp.Id, pvp => pvp));
            _productInstances.AddRange(productInstances.ToDictionary(inst => inst.Id, inst => inst));
            // A bar code that is already recorded keeps its first descriptor. Later chunks can
            // only add codes that have not been seen yet.
            var knownBarCodes = _productBarCodeOwnerDescriptors.Select(p => p.Key).ToList().ToHashSet();
            foreach (var barCodeOwner in inventoryBarCodeOwners
                         .Where(bco => !knownBarCodes.Contains(bco.Key))
                         .ToList()
                         .Where(barCodeOwner => !knownBarCodes.Contains(barCodeOwner.Key)))
            {
                if (!_productBarCodeOwnerDescriptors.ContainsKey(barCodeOwner.Key))
                {
                    _productBarCodeOwnerDescriptors.Add(barCodeOwner.Key, barCodeOwner.Value);
                    knownBarCodes.Add(barCodeOwner.Key);
                }
            }
        }

        // Runs once after all chunks, when every equivalent form has been looked up.
        ResolveIdentifiersByUpnVariant(identifiers);

        return new OperationResult();
    }

    // When a lookup returns nothing for the exact scanned code, try its equivalent UPN/inserted-"0" variants so stock import is consistent with barcode scanning.
    private void ResolveIdentifiersByUpnVariant(IEnumerable<string> identifiers)
    {
        // For each raw identifier that has no non-null owner, the first equivalent form with a
        // known owner is copied under the raw identifier. PersistNew looks rows up only by
        // BarCodeOrIdentifier, so this alias is what lets a label printed in a different form
        // resolve.
        foreach (string identifier in identifiers)
        {
            if (_productBarCodeOwnerDescriptors.TryGetValue(identifier, out InventoryBarCodeOwnerDescriptor? resolved) && resolved != null)
            {
                continue;
            }

            foreach (string variant in BarCodeUpnVariants.GetEquivalentCodes(identifier))
            {
                if (_productBarCodeOwnerDescriptors.TryGetValue(variant, out InventoryBarCodeOwnerDescriptor? found) && found != null)
                {
                    _productBarCodeOwnerDescriptors[identifier] = found;
                    Logger.Info($"Bar code '{identifier}' resolved through the equivalent form '{variant}'.");
                    break;
                }
            }
        }
    }

    private void GetProductPageEntries(List<int> productIdsToFetch,
        out IList<ProductPageEntry> productPageEntries)
    {
        // Skips the request when there are no ids, and caches whatever comes back by product id.
        productPageEntries = !productIdsToFetch.Any()
            ? new List<ProductPageEntry>()
            : GetProductPageEntries(_productApiServiceClient, productIdsToFetch);

        _products.AddRange(productPageEntries.ToDictionary(ppe => ppe.Product.Id, ppe => ppe));
    }

    private IList<ProductPageEntry> GetProductPageEntries(IProductApiServiceClient productApiServiceClient,
        IList<int> productIds)
    {
        // Requests a single page from offset 0 with Count equal to _chunkSize. It loads the
        // overridable properties that PersistNew reads to pick a default cost price.
        return productApiServiceClient.GetProductPage(new GetProductPageRequest
        {
            Ids = productIds.New(),
            Offset = 0,
            Count = _chunkSize,
            PageEntryPropertiesToLoad = ProductPageEntryProperties.OverridableProperties.New(),
        }).UnwrapValue().Entries;
    }

    protected override OperationResult AfterPersist()
    {
        // Only runs the base step; all per-row results come from PersistNew.
        base.AfterPersist();
        return new OperationResult();
    }

    protected override OperationResult CompleteSync()
    {
        return new OperationResult();
    }

    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalProductStock> source)
    {
        // result receives an error entry for every row that cannot be resolved, and a batch
        // outcome for every row that was sent.
        var result = new Dictionary<string, OperationResult>();

        // Commands are kept in insertion order with their source identifier. The results loop
        // depends on this order lining up with the batch's sequence results.
        var cmdLst = new Dictionary<CreateStockDraftEntryCommand, string>();
        var instanceDraftCommands = new Dictionary<CreateStockDraftEntryCommand, CreateStockProductInstanceDraftCommand>();

        foreach (var src in source)
        {
            // A row without an alternative appendix number always gets a new appendix of its own.
            // A row with one reuses the appendix mapped to it, or creates and remembers one. For
            // example, rows "A", "A", "" create two appendices, and the two "A" rows share the
            // first.
            if (string.IsNullOrEmpty(src.AltAppendixNumber))
            {
                _emptyAlternativeAppendixNumberCounter++;

                _appendixNumber = GetNextAppendixNumber();
            }
            else
            {
                if (!_alternativeAppendixNumberToMisaviaAppendixNumber.TryGetValue(src.AltAppendixNumber,
                        out var ano))
                {
                    _appendixNumber = GetNextAppendixNumber();
                    _alternativeAppendixNumberToMisaviaAppendixNumber.Add(src.AltAppendixNumber,
                        _appendixNumber.Value);
                }
                else
                {
                    _appendixNumber = ano;
                }
            }

            //Locations are mapped by their DisplayName; with duplicate display names the last created location is used
            ProductLocation? pl = _locations.OrderBy(loc => loc.Id).LastOrDefault(pl => pl.DisplayName == src.Location);
            
            // With no name match, the default location of the current organizational unit is used,
            // and -1 when there is none. The unit id comes from the matched location, or the
            // current unit when nothing matched.
            int locationId = pl?.Id ?? _locations.FirstOrDefault(loc => loc.OrganizationalUnitId == OrganizationalUnitId && loc.IsDefault)?.Id ?? -1;
            int orgId = pl?.OrganizationalUnitId ?? OrganizationalUnitId;

            // A row whose identifier has no owner, even after the UPN alias step, gets a NotExists
            // error and no command.
            if (!_productBarCodeOwnerDescriptors.TryGetValue(src.BarCodeOrIdentifier, out InventoryBarCodeOwnerDescriptor? productDescriptor) || productDescriptor == null)
            {
                OperationResult operationResult = new OperationResult();
                operationResult.Add(new Error(ErrorCode.NotExists, $"Product with identifier {src.BarCodeOrIdentifier} cannot be found", ""));

                result.Add(GetSourceIdentifier(src), operationResult);
                continue;
            }

            // Owner kinds other than the three handled here give a null product id and are
            // reported as not found below.
            int? productId = productDescriptor.OwnerKind switch
            {
                BarCodeOwnerKind.Product => productDescriptor.EntityId,
                BarCodeOwnerKind.ProductVariant => _variants[productDescriptor.EntityId].Product.Id,
                BarCodeOwnerKind.ProductInstance => _productInstances[productDescriptor.EntityId].Product.Id,
                _ => null,
            };

            // GetProductPageEntry can fetch a product that is not yet cached, and returns null
            // when the service does not return it.
            var productEntry = (productId != null) ? GetProductPageEntry(productId.Value) : null;
            if (productEntry == null)
            {
                OperationResult operationResult = new OperationResult();
                operationResult.Add(new Error(ErrorCode.NotExists, $"Product with identifier {src.BarCodeOrIdentifier} Kind {productDescriptor.OwnerKind.ToString()} cannot be found", ""));

                result.Add(GetSourceIdentifier(src), operationResult);
                continue;
            }

            // For example, a count of 2.5 gives 2.5 % 1 = 0.5, so it is not whole. For such a
            // count, a product that disallows fractional quantities is updated to allow them
            // before its entry is created.
            var wholeAmount = src.StockCount % decimal.One == 0;
            if (!productEntry.Product.IsFractionalQuantityAllowed && !wholeAmount)
            {
                var props = new List<IModelUpdateContract<ProductUpdateModel>>();
                props.Add(new ChangeProductModelUpdate
                {
                    IsFractionalQuantityAllowed = true.New(),
                });

                _productApiServiceClient.UpdateProduct(new UpdateProductCommand
                {
                    EntityId = productEntry.Product.Id,
                    ModelUpdates = props
                }).EnsureSuccess();
            }

            Product product = productEntry.Product;

            var productBusinessSettings = product.Category.GetPropertiesRecordForOu(OrganizationalUnitId);
            // The current cost price is used when the product's mode is Yes, or when it is Inherit
            // and the category's record for this unit enables auto-update. Otherwise the default
            // cost price is used.
            var updatesCostPrice =
                product.AutoUpdateCostPriceMode == OverrideMode.Yes ||
                product.AutoUpdateCostPriceMode == OverrideMode.Inherit &&
                (productBusinessSettings?.AutoUpdateCostPrice ?? false);
            var productOverridableProperties = productEntry.OverridableProperties.Value;
            var defaultCostPrice =
                updatesCostPrice ? productOverridableProperties?.CostPrice : productOverridableProperties?.DefaultCostPrice;

            // A cost price from the source row overrides the product value. When both are null,
            // the command gets default(decimal), which is zero.
            var costPrice = src.CostPrice ?? defaultCostPrice;
            CreateStockDraftEntryCommand command = new CreateStockDraftEntryCommand
            {
                Count = src.StockCount,
                ProductId = product.Id,
                VariantId = productDescriptor.OwnerKind == BarCodeOwnerKind.ProductVariant ? productDescriptor.EntityId : null,
                StockDraftId = _draft.StockDraft.Id,
                AppendixNo = _appendixNumber.Value,
                Description = src.Description != null ? src.Description.New() : null,
                AlternativeAppendixNumber = src.AltAppendixNumber != null ? src.AltAppendixNumber.New() : null,
                CostPrice = (costPrice ?? default).New(),
                SalesPrice = src.SalesPrice.New(),
                StockDate = src.StockDate,
                ProductLocationId = locationId,
                OrganizationalUnitId = orgId
            };
            
            cmdLst.Add(command, GetSourceIdentifier(src));

            // A non-blank serial number adds an instance draft command. The batch below runs it as
            // a dependent of this row's entry command.
            if (!string.IsNullOrWhiteSpace(src.SerialNumber))
            {
                instanceDraftCommands.Add(command, new CreateStockProductInstanceDraftCommand
                {
                    SerialNumber = src.SerialNumber,
                });
            }
        }

        BatchCommand batchCommand = new BatchCommand();
        // Sequences are added in cmdLst order: a plain entry on its own, or an entry followed by
        // its dependent instance command.
        foreach (CreateStockDraftEntryCommand createStockDraftEntryCommand in cmdLst.Keys)
        {
            CreateStockProductInstanceDraftCommand? instanceCommand =
                instanceDraftCommands.GetOrDefault(createStockDraftEntryCommand);
            if (instanceCommand == null)
            {
                batchCommand.AddSingle(createStockDraftEntryCommand);
            }
            else
            {
                IReadOnlyList<IMayDependOnInputCommand<StockDraftEntryReference>> dependentCommands =
                    new List<IMayDependOnInputCommand<StockDraftEntryReference>>() { instanceCommand };
                batchCommand.AddCommandAndDependent(createStockDraftEntryCommand, dependentCommands);
            }
        }

        // If every row failed to resolve, no batch is sent and only the not-found errors are
        // returned.
        if (!batchCommand.CommandSequences.Any())
        {
            return result;
        }

        var resp = _inventoryBatchApiServiceClient.ExecuteBatch(batchCommand);

        var batchResponse = resp.UnwrapValue();

        var rowNo = 0;
        // Results are matched by position, so the Nth sequence result is credited to the Nth
        // command in cmdLst. Only the primary entry command's error is recorded for the row.
        foreach (SequenceResult seqResult in batchResponse)
        {
            OperationResult operationResult = new OperationResult();
            if (seqResult.PrimaryCommandResponse.IsFailed)
            {
                var err = seqResult.PrimaryCommandResponse.Error;
                if (err != null)
                {
                    operationResult.Add(err);
                }
            }

            result.Add(cmdLst.ToList()[rowNo].Value, operationResult);

            rowNo++;
        }


        return result;
    }

    private int GetNextAppendixNumber()
    {
        // Each call creates a new appendix in the current draft. A failure throws and aborts the
        // rest of PersistNew.
        var appendixRes = _appendixApi.CreateStockAppendix(new CreateStockAppendixCommand
            { StockDraftId = _draft.StockDraft.Id });

        if (appendixRes.IsFailed)
        {
            throw new Exception(message: "Cannot create stock appendix");
        }

        return appendixRes.UnwrapValue().AppendixNo;
    }

    private ProductPageEntry GetProductPageEntry(int entryEntityId)
    {
        // A cache miss fetches just this product, and the helper stores it in _products for later
        // rows.
        if (!_products.TryGetValue(entryEntityId, out ProductPageEntry? product))
        {
            GetProductPageEntries(new List<int>([entryEntityId]), out IList<ProductPageEntry> lpp);
            return lpp.FirstOrDefault();
        }

        return product;
    }

    protected override OperationResult PersistUpdated(StockModifications modificationModel,
        ExternalProductStock source, ProductStockExt destination)
    {
        // No-op, because no destination row is ever found to update.
        return new OperationResult();
    }

    protected override OperationResult Delete(ProductStockExt newEntity)
    {
        // No-op: entries are never deleted row by row, and the ClearDraft option in StartSync is
        // the only way existing entries are removed.
        return new OperationResult();
    }
}
