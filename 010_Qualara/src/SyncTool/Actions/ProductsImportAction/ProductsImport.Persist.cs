/*
 * Creates new products, with their supplier, location and attribute data, through the inventory
 * API clients during an import, and adjusts supplier data on products that already exist.
 * PersistNew sorts each incoming product into one of three cases: an error when no category
 * matches, a variant update on an existing product, or a pending CreateProductCommand.
 * CreateProducts then sends all pending creates serially or on an adaptive parallel pool.
 * CompleteProductCreate pairs each response with its pending entry by index and retries around
 * supplier and bar code conflicts. Cost price changes collected in the shared
 * _pendingNewCostPrices field are then flushed in batches by SetNewCostPrices.
 */
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using ExhaustiveMatching;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public partial class ProductsImport : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
    {
        /// <summary>
        /// Creates or updates the link between a product and the supplier named in the source row.
        /// Every API failure here becomes a warning on the result, so a supplier problem never
        /// fails the product itself.
        /// </summary>
        private void AddOrUpdateProductSuppliers(ExternalProduct src, int newEntityId, ProductModifications modification, OperationResult result)
        {
            // A supplier identifier that is not in the cache means there is nothing to link, so
            // the method does nothing.
            var supplierId = GetSupplierIdFromCache(src.SupplierIdentifier);
            if (supplierId == null)
            {
                return;
            }

            // The model updates are only filled when base supplier fields changed. Within the
            // update, CostPrice and SupplierIdentifier stay null unless their own field changed,
            // so unchanged values are not overwritten.
            var sourceFields = new List<IModelUpdateContract<ProductSupplier>>();
            if (IsBaseSupplierProductFieldsModified(modification))
            {
                sourceFields.Add(new ChangeProductSupplierModelUpdate()
                {
                    CostPrice =
                        modification.IsFieldModified(nameof(ExternalProduct.SupplierCostPrice))
                            ? src.SupplierCostPrice.New()
                            : null,
                    SupplierIdentifier =
                        modification.IsFieldModified(nameof(ExternalProduct.SupplierProductIdentifier))
                            ? src.SupplierProductIdentifier.ToOptional()
                            : null,
                    SupplierActorId = supplierId.Value.ToOptional(),
                });
            }

            // A null modification or one without a ProductSupplierId takes the create path. That
            // path sends the full source values, not just the modified ones.
            if (modification?.ProductSupplierId == null)
            {
                // The supplier identifier is sent as null when the source value is empty or
                // whitespace, so no blank identifier is stored.
                var result1 = _apiResolver.ProductSupplierApiServiceClient.CreateProductSupplier(new CreateProductSupplierCommand
                {
                    Product = new ProductReference() { Id = newEntityId },
                    ModelUpdates = sourceFields,
                    SupplierActorId = supplierId.Value,
                    CostPrice = src.SupplierCostPrice,
                    MarkAsMain = src.SupplierProductIsMain.ToOptional(),
                    SupplierIdentifier = string.IsNullOrWhiteSpace(src.SupplierProductIdentifier) ? null : src.SupplierProductIdentifier.ToOptional(),
                });

                if (result1.IsFailed)
                {
                    result.Warnings.Add($"Cannot add product supplier {src.SupplierIdentifier}");
                }
            }
            else
            {
                // change main state
                if (modification.IsFieldModified(nameof(ExternalProduct.SupplierProductIsMain)))
                {
                    // The main flag is switched by its own command, separate from
                    // UpdateProductSupplier, and only when that field was reported as modified.
                    if (src.SupplierProductIsMain)
                    {
                        var result2 = _apiResolver.ProductSupplierApiServiceClient.MarkProductSupplierAsMain(new MarkProductSupplierAsMainCommand { ProductSupplierId = modification.ProductSupplierId.Value });

                        if (result2.IsFailed)
                        {
                            result.Warnings.Add($"Cannot set product supplier {src.SupplierIdentifier} as primary");
                        }
                    }
                    else
                    {
                        var result2 = _apiResolver.ProductSupplierApiServiceClient.MarkProductSupplierAsNotMain(new MarkProductSupplierAsNotMainCommand { ProductSupplierId = modification.ProductSupplierId.Value });

                        if (result2.IsFailed)
                        {
                            result.Warnings.Add($"Cannot set product supplier {src.SupplierIdentifier} as not primary");
                        }
                    }
                }

                // write other values
                if (!sourceFields.Any())
                {
                    return;
                }

                // Reached only when there is at least one model update; the update is scoped to
                // this import's organizational unit.
                var result3 = _apiResolver.ProductSupplierApiServiceClient.UpdateProductSupplier(new UpdateProductSupplierCommand
                {
                    EntityId = modification.ProductSupplierId.Value,
                    OrganizationalUnitId = OrganizationalUnitId.ToOptional(),
                    ModelUpdates = sourceFields
                });

                if (result3.IsFailed)
                {
                    result.Warnings.Add($"Cannot add product supplier {src.SupplierIdentifier}");
                }
            }
        }

        /// <summary>
        /// Returns the id of the product location with the given name, creating it through the API
        /// on first use and caching it by the raw name. It returns int.MinValue both for a null
        /// name and when creation fails, so callers must treat that value as "no location".
        /// </summary>
        private int AddProductLocation(string location)
        {
            var locationId = int.MinValue;
            if (location == null)
            {
                return locationId;
            }

            // A cached name skips the API call. A failed creation is not cached, so the next call
            // with the same name tries again.
            if (_productLocations.TryGetValue(location, out locationId))
            {
                return locationId;
            }

            // A blank or whitespace-only name is created under the display name "n/a", but it is
            // still cached under the original string. For example, "  " is created as "n/a" and
            // cached under the key "  ".
            var barCodeKindResult =
                _apiResolver.ProductLocationApiClient
                    .CreateProductLocation(new CreateProductLocationCommand
                    {
                        DisplayName = !string.IsNullOrEmpty(location.Trim()) ? location : "n/a"
                    });

            if (barCodeKindResult.IsFailed)
            {
                Logger.Error("Cannot create product location " + location + " error " + barCodeKindResult.ErrorOrValue.Error.Message);
            }
            else
            {
                locationId = barCodeKindResult.UnwrapValue();
                _productLocations.TryAdd(location, locationId);
            }

            return locationId;
        }

        /// <summary>
        /// Copies the one typed value that matches the attribute's kind from the variant value onto
        /// the model update and leaves the other slots untouched.
        /// </summary>
        private void InitSetUpdateProductAttributeValueModelUpdate(
            ISetProductAttributeValueModelUpdateBase modelUpdate,
            ProductAttribute productAttribute,
            ProductVariantAttributeValue value)
        {
            // add or update
            switch (productAttribute.Kind)
            {
                // String, Memo and Url all share the string slot.
                case ProductAttributeKind.String:
                case ProductAttributeKind.Memo:
                case ProductAttributeKind.Url:
                    modelUpdate.StringValue = value.StringValue.ToOptional();
                    break;
                case ProductAttributeKind.Int:
                    // A null source value leaves the slot null rather than wrapping a null, so
                    // that property is not sent. The same pattern applies to the bool, decimal,
                    // date and entity id cases below.
                    modelUpdate.IntValue = value.IntValue == null ? (Optional<int>?)null : value.IntValue.Value.ToOptional();
                    break;
                case ProductAttributeKind.Boolean:
                    modelUpdate.BoolValue = value.BoolValue == null ? (Optional<bool>?)null : value.BoolValue.Value.ToOptional();
                    break;
                case ProductAttributeKind.Decimal:
                    modelUpdate.DecimalValue = value.DecimalValue == null ? (Optional<decimal>?)null : value.DecimalValue.Value.ToOptional();
                    break;
                case ProductAttributeKind.Date:
                    modelUpdate.DateValue = value.DateValue == null ? (Optional<DateTimeOffset>?)null : value.DateValue.Value.ToOptional();
                    break;
                case ProductAttributeKind.Catalog:
                    modelUpdate.EntityIdValue = value.EntityIdValue == null ? (Optional<int>?)null : value.EntityIdValue.Value.ToOptional();
                    break;
                // The option kinds, Actor and Unknown are deliberately skipped and set nothing.
                case ProductAttributeKind.Unknown:    // ignore
                case ProductAttributeKind.StringOptions:    // ignore
                case ProductAttributeKind.IntOptions:       // ignore
                case ProductAttributeKind.DecimalOptions:   // ignore
                case ProductAttributeKind.Actor:            // ignore
                    break;
                default:
                    // Any enum value not listed above throws, so a newly added
                    // ProductAttributeKind must be given a case here.
                    throw ExhaustiveMatch.Failed(productAttribute.Kind);
            }
        }

        /// <summary>
        /// Returns one OperationResult per product identifier. Creates are collected first and sent
        /// together so they can run in parallel, then completed one by one in the original order.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalProduct> newEntities)
        {
            var result = new Dictionary<string, OperationResult>();
            var pendingCreates = new List<PendingProductCreate>();

            foreach (var src in newEntities)
            {
                // The key combines the product identifier with the variant identifier, falling
                // back to VariantIdentifierOrBarCode when the variant identifier is null.
                var identifier = GetIdentifier(src.Identifier, src.VariantIdentifier ?? src.VariantIdentifierOrBarCode);
                var modifications = _currentModificationInfos.GetOrCreate(identifier, () => new ProductModifications { Identifier = identifier, IsNew = true });
                var operationResult = new OperationResult();
                // Dictionary.Add throws on a duplicate key, so two source rows that resolve to the
                // same identifier stop the whole call.
                result.Add(identifier, operationResult);

                // The source category is tried first. If it is empty or unmatched, the default
                // category from the import options is used. Category is null only when both
                // lookups fail.
                Inventory.Web.ServiceClients.ProductCategory category = (!string.IsNullOrEmpty(src.CategoryIdentifier)
                        ? GetCategory(src.CategoryIdentifier)
                        : null) ??
                    GetCategory(_importOptions.DefaultCategory);

                ProductPageEntry exisingProduct = null;
                // An existing product with the same identifier wins over the category check. Rows
                // for such a product only add or update variants, even without a category.
                ProductIdentifierToProductPageEntryMapping.TryGetValue(src.Identifier, out exisingProduct);

                if (category == null && exisingProduct == null)
                {
                    var error = $"Cannot import product {src.Identifier} - {src.DisplayName}. No category has been matched! Category: {category}. Category in source: {src.CategoryIdentifier}. Default Category: {_importOptions.DefaultCategory}";
                    Logger.Error(error);
                    operationResult.Add(new Qualara.Core.Contract.Api.Response.Error(ErrorCode.InternalError, error, ""));
                }
                else if (exisingProduct != null) // product with the given identifier exists in SAPERA -> try to add variants
                {
                    AddOrUpdateVariantsIfNeeded(
                        src,
                        exisingProduct.Product.Id,
                        _currentModificationInfos[identifier],
                        exisingProduct?.Product.Variants ?? new List<ProductVariant>(),
                        operationResult);
                }
                else
                {
                    // New products are always created as stock products. An empty or whitespace
                    // display name becomes "n/a".
                    var command = new CreateProductCommand
                    {
                        Identifier = new Optional<string> { Value = src.Identifier },
                        DisplayName = !string.IsNullOrWhiteSpace(src.DisplayName) ? src.DisplayName : "n/a",
                        Kind = ProductKind.Stock,
                        ProductCategoryId = category.Id,
                    };

                    var commandModelUpdates = command.ModelUpdates;
                    // The bar codes are compared against an empty list of existing codes, since
                    // the product does not exist yet.
                    GetBarCodeModifications(src, new List<ProductBarCode>(), modifications);

                    // The first enabled system price type fills in price types the source left
                    // null. If none exists, both stay null.
                    var priceType = _availablePriceTypes
                        .FirstOrDefault(pt => pt.IsSystem && pt.IsEnabled)
                        ?.SystemName;

                    src.CurrentOrdinalPriceType ??= priceType;
                    src.CurrentPriceType ??= priceType;

                    AddModelUpdates(
                        src,
                        commandModelUpdates,
                        modifications,
                        null,
                        operationResult);

                    // This may attach the supplier to the create command itself and flag the
                    // modification, which CompleteProductCreate relies on when retrying.
                    AddSupplierToCreate(src, modifications, command);

                    pendingCreates.Add(
                        new PendingProductCreate(
                            src,
                            modifications,
                            operationResult,
                            command));
                }
            }

            // The responses array has the same order as pendingCreates, which the loop below
            // depends on to pair each response with its entry.
            var responses = CreateProducts(pendingCreates);

            // Dictionary keyed by new price value collects (productId, operationResult) pairs - multiple products can have the same new price
            _pendingNewCostPrices = new Dictionary<(decimal? CostPrice, decimal? DefaultCostPrice), List<(int ProductId, OperationResult OperationResult)>>();

            // The cost price map is created fresh before completion and emptied by
            // SetNewCostPrices right after, so each PersistNew call flushes only its own entries.
            for (var i = 0; i < pendingCreates.Count; i++)
            {
                CompleteProductCreate(pendingCreates[i], responses[i]);
            }

            SetNewCostPrices();

            return result;
        }

        /// <summary>
        /// Embeds the creation of the source supplier into the product create command instead of a
        /// separate call. It does nothing when no base supplier field changed or the supplier is
        /// not in the cache.
        /// </summary>
        private void AddSupplierToCreate(
            ExternalProduct source,
            ProductModifications modification,
            CreateProductCommand command)
        {
            if (!IsBaseSupplierProductFieldsModified(modification))
            {
                return;
            }

            var supplierIdCache = GetSupplierIdFromCache(source.SupplierIdentifier);
            if (supplierIdCache == null)
            {
                return;
            }

            var supplierId = supplierIdCache.Value;

            // add new suppliers in creation
            command.ProductSuppliersChangeSet = new ProductSuppliersChangeSet { CreateModels = new List<CreateProductSupplierModel> { new CreateProductSupplierModel
            {
                SupplierActorId = supplierId,
                CostPrice = source.SupplierCostPrice,
                MarkAsMain = source.SupplierProductIsMain.ToOptional(),
                SupplierIdentifier =
                    !string.IsNullOrWhiteSpace(source.SupplierProductIdentifier)
                        ? source.SupplierProductIdentifier.ToOptional()
                        : null

            } }.ToOptional<IList<CreateProductSupplierModel>>()}.ToOptional();

            // The flag lets CompleteProductCreate retry once without the supplier if the create
            // fails.
            modification.SupplierCreatedWithProduct = true;
        }


        /// <summary>
        /// Sends one UpdateProductsOverridableProperties call per distinct (CostPrice,
        /// DefaultCostPrice) pair and per batch from Split(100). A null price is passed as null, so
        /// that property is left unchanged.
        /// </summary>
        private void SetNewCostPrices()
        {
            var pending = _pendingNewCostPrices;
            // The field is cleared before sending, so the same entries are never sent twice.
            _pendingNewCostPrices = null;

            foreach (var ((costPrice, defaultCostPrice), productsAndResults) in pending)
            {
                foreach (var batch in productsAndResults.Split(100))
                {
                    var result = _apiResolver.ProductApiServiceClient.UpdateProductsOverridableProperties(new UpdateProductsOverridablePropertiesCommand
                    {
                        OrganizationalUnitId = OrganizationalUnitId.ToOptional(),
                        ProductIds = batch.Select(it => it.ProductId).ToList(),
                        CostPrice = costPrice != null ? costPrice.New() : null,
                        DefaultCostPrice = defaultCostPrice != null ? defaultCostPrice.New() : null
                    });

                    // A failed batch puts a warning on every product in it; the other batches are
                    // still sent.
                    if (result.IsFailed)
                    {
                        batch.Each(it => it.OperationResult.Warnings.Add("Cannot overwrite cost price"));
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the configured parallelism within the model's cap and then within 1 to 8. For
        /// example, an option of 12 with a cap of 10 gives 8, and an option of 0 gives 1.
        /// </summary>
        private int Parallelism => Math.Clamp(Math.Min(_importOptions.PersistParallelism, Model.MaxParallelCallsCap), 1, 8);

        /// <summary>
        /// With parallel creates, batches are made at least 100 items long so each parallel round
        /// has enough work. For example, a _chunkSize of 40 becomes 100, and a _chunkSize of 250
        /// stays 250.
        /// </summary>
        protected override int PersistBatchSize
        {
            get
            {
                if (Parallelism <= 1)
                {
                    return base.PersistBatchSize;
                }

                return Math.Max(_chunkSize, 100);
            }
        }

        /// <summary>
        /// Sends every pending create command and returns the responses at the same indexes as the
        /// input. Each worker writes only its own slot, so the array needs no locking.
        /// </summary>
        private Response<ProductUpdateResult>[] CreateProducts(IList<PendingProductCreate> pendingCreates)
        {
            var responses = new Response<ProductUpdateResult>[pendingCreates.Count];
            var parallelism = Parallelism;

            // A single thread or fewer than two commands skips the parallel pool entirely.
            if (parallelism == 1 || pendingCreates.Count < 2)
            {
                for (var i = 0; i < pendingCreates.Count; i++)
                {
                    responses[i] = _apiResolver.ProductApiServiceClient.CreateProduct(pendingCreates[i].Command);
                }

                return responses;
            }

            // The pool is created once and reused across calls. Only its thread limit is updated
            // when the configured parallelism changes.
            _createParallel ??= new AdaptiveParallel(parallelism, null);

            if (_createParallel.MaxThreads != parallelism)
            {
                _createParallel.MaxThreads = parallelism;
                Info($"Max parallel Sapera calls: {parallelism}");
            }

            // The pool's current thread count is published on the model before the run, and a
            // change during the run is logged afterwards.
            var threads = _createParallel.Threads;
            Model.ParallelCalls = threads;

            // the worker threads need the caller's token for the API calls
            var token = TokenContext.Current.GetCurrentToken();
            // On cancellation, ThrowIfCancelRequest gets the chance to handle a requested cancel
            // before the exception is rethrown as is.
            try
            {
                _createParallel.ForEach(
                    Enumerable.Range(0, pendingCreates.Count).ToList(),
                    index =>
                    {
                        using (TokenContext.BeginScope(token))
                        {
                            responses[index] = _apiResolver.ProductApiServiceClient.CreateProduct(pendingCreates[index].Command);
                        }
                    },
                    Model.CancellationToken);
            }
            catch (OperationCanceledException)
            {
                ThrowIfCancelRequest(Model.CancellationToken);
                throw;
            }

            if (_createParallel.Threads != threads)
            {
                Info($"Parallel Sapera calls: {_createParallel.Threads}");
            }

            return responses;
        }

        /// <summary>
        /// Finishes one pending create. It first retries around known conflicts, then either
        /// records the final error or runs the shared post-create steps. The command and its model
        /// updates are mutated in place between retries.
        /// </summary>
        private void CompleteProductCreate(PendingProductCreate pending, Response<ProductUpdateResult> createProductResponse)
        {
            var source = pending.Source;
            var modification = pending.Modification;
            var operationResult = pending.Result;
            var command = pending.Command;
            var modelUpdates = command.ModelUpdates;
            // SingleOrDefault throws if the command holds more than one ChangeProductModelUpdate.
            var changeProductModelUpdate = modelUpdates.SingleOrDefault(mu => mu is ChangeProductModelUpdate) as ChangeProductModelUpdate;

            // Depending on the import option, a creation error is recorded as a warning instead of
            // an error.
            void AddCreationError(Qualara.Core.Contract.Api.Response.Error error)
            {
                if (_importOptions.TreatProductCreationErrorAsWarning)
                {
                    operationResult.Warnings.Add(error.ToString());
                    return;
                }

                operationResult.Add(error);
            }

            // retry without the supplier that was sent along with the create
            if (createProductResponse.IsFailed && modification.SupplierCreatedWithProduct)
            {
                // The retry drops only the supplier. A failure of this retry falls through to the
                // conflict handling below.
                command.ProductSuppliersChangeSet = null;
                modification.SupplierCreatedWithProduct = false;
                createProductResponse = _apiResolver.ProductApiServiceClient.CreateProduct(command);
            }

            if (createProductResponse.IsFailed)
            {
                // Each pass of the loop costs one attempt, so at most three passes run unless bar
                // code removals give attempts back.
                var attemptsLeft = 3;
                do
                {
                    attemptsLeft--;
                    var data = createProductResponse.Error.Data;

                    // The identifier clashes with an existing bar code. That bar code is looked up
                    // by the product identifier, removed from its owner if allowed, and the create
                    // is sent again.
                    if (ProductImportSqlError.ConflictingOnIdentifierMessages.Any(identifierErrorMessage => data.Contains(identifierErrorMessage)))
                    {
                        var barCodeResult = _apiResolver.InventoryBarCodeApiServiceClient.GetBarcode(new GetBarcodeRequest { Barcode = source.Identifier }).UnwrapValue();
                        if (barCodeResult.IsSuccess())
                        {
                            var barCode = barCodeResult.UnwrapValue();

                            // only a user defined bar code of the product itself may be removed
                            if (barCode.Kind != ProductBarCodeKind.UserDefined || barCode.ProductVariantId != null)
                            {
                                AddCreationError(new Qualara.Core.Contract.Api.Response.Error(
                                    ErrorCode.ConcurrencyConflict,
                                    $"Cannot create product {source.Identifier}: the identifier is already used as {barCode.Kind} bar code on {(barCode.ProductVariantId != null ? "a variant of " : "")}product {GetProductIdentifierForError(barCode)}", ""));
                                return;
                            }

                            // The clashing bar code is removed from the product that owns it
                            // before retrying the create.
                            var updateCommand = new UpdateProductCommand { EntityId = barCode.ProductId };
                            updateCommand.ModelUpdates.Add(new RemoveProductBarCodeModelUpdate { BarCodeId = barCode.Id });

                            var updateResult = _apiResolver.ProductApiServiceClient.UpdateProduct(updateCommand);
                            if (updateResult.IsFailed)
                            {
                                AddCreationError(updateResult.Error);
                                return;
                            }

                            createProductResponse = _apiResolver.ProductApiServiceClient.CreateProduct(command);
                        }
                    }
                    else if (ProductImportSqlError.ConflictingErrorMessages.Any(conflictingErrorMessage => data.Contains(conflictingErrorMessage))
                             && GetConflictingBarCode(createProductResponse.Error, out var conflictingBarCodes)
                             && conflictingBarCodes != null)
                    {
                        foreach (var conflictingBarCode in conflictingBarCodes)
                        {
                            var globalTradeItemNumberRemoved = false;
                            // If the conflicting code is this product's GTIN, the GTIN is blanked
                            // for the retry and remembered, so it can be restored after a merge.
                            if (changeProductModelUpdate?.GlobalTradeItemNumber?.Value?.Equals(conflictingBarCode) == true)
                            {
                                changeProductModelUpdate.GlobalTradeItemNumber = "".ToOptional();
                                globalTradeItemNumberRemoved = true;
                            }

                            // The matching add-bar-code updates are filtered out, and the command
                            // is reassigned to the filtered list. Removals therefore accumulate
                            // across the codes tried in this loop.
                            var countBefore = modelUpdates.Count;
                            command.ModelUpdates = modelUpdates = modelUpdates
                                .Where(mu => !(mu is AddProductBarCodeModelUpdate addBarCode) || !addBarCode.Code.Equals(conflictingBarCode))
                                .ToList();

                            // When a bar code was actually removed, the attempt is given back. For
                            // example, 3 becomes 2 at the top of the pass and returns to 3 here.
                            if (countBefore != modelUpdates.Count)
                            {
                                attemptsLeft++;
                            }

                            createProductResponse = _apiResolver.ProductApiServiceClient.CreateProduct(command);
                            if (createProductResponse.IsFailed)
                            {
                                // If the retry still fails, the next conflicting code is removed
                                // on top of this one.
                                continue;
                            }

                            var productId = createProductResponse.UnwrapValue().Id;
                            // The GTIN is written back only when the merge handler reports success
                            // and the GTIN had been blanked for this code.
                            if (HandleMergeOfConflictingProduct(modification, productId, conflictingBarCode, operationResult) && globalTradeItemNumberRemoved)
                            {
                                var updateResult = _apiResolver.ProductApiServiceClient.UpdateProduct(new UpdateProductCommand
                                {
                                    EntityId = productId,
                                    ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>
                                    {
                                        new ChangeProductModelUpdate { GlobalTradeItemNumber = conflictingBarCode.ToOptional() }
                                    }
                                });

                                if (updateResult.IsFailed)
                                {
                                    operationResult.Errors.Add(updateResult.Error);
                                }
                            }

                            // One successful create ends the loop over conflicting codes.
                            break;
                        }
                    }
                } while (createProductResponse.IsFailed && attemptsLeft > 0);
            }

            // Whatever failure remains after all retries is recorded once, as an error or a
            // warning depending on the option.
            if (createProductResponse.IsFailed)
            {
                AddCreationError(createProductResponse.Error);
                return;
            }

            // The shared post-create steps receive the new product id.
            AfterCreateOrUpdate(modification, source, createProductResponse.UnwrapValue().Id, operationResult);
        }

        /// <summary>
        /// Applies discount code pricing to the source sales price, using the rounding option from
        /// the import settings. Both the callback warnings and any warning left on the source are
        /// recorded on the modifications under the product identifier.
        /// </summary>
        private void ApplyDiscountCodePricing(ExternalProduct source, Inventory.Web.ServiceClients.ProductCategory category, ProductModifications modifications)
        {
            _discountCodePricing.ApplySalesPriceExclVat(
                source,
                category,
                _importOptions.RoundSalesPriceUpToNearestInteger,
                warning => modifications.AddWarning(source.Identifier, warning));

            if (source.DiscountCodeWarning != null)
            {
                modifications.AddWarning(source.Identifier, source.DiscountCodeWarning);
            }
        }
    }
}
