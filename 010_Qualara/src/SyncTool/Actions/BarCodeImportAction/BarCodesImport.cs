/*
 * Imports bar codes from an OLE DB source into the inventory service, on top of a generic import
 * base that pairs source and destination rows by their code. Source rows are read, passed through
 * RemoveDuplicates, and given product ids fetched in batches of 200. Rows that name a variant also
 * get variant ids from a paged variant query. New rows go through PersistNew and matched rows
 * through PersistUpdated, and both end in AssignBarCode, which releases an existing user-defined
 * bar code from its current owner before adding it to the resolved product or variant. PersistNew
 * may run in parallel, grouped by owner, with the caller's token carried into each worker.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System;
using System.Collections.Generic;

using System.Data;
using System.Linq;

using Qualara.Core.Contract.App;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.BarCodeImportAction
{
    /// <summary>
    /// Source rows are ExternalBarCode records and destination rows are ProductBarCode records, and
    /// the code is the identifier on both sides.
    /// </summary>
    public class BarCodesImport : BaseEntityImportV2<ExternalBarCode, ProductBarCode, BaseModificationInfo, BaseOleDbImportOptions>
    {
        private readonly IInventoryBarCodeApiServiceClient _inventoryBarCodeApiServiceClient;
        private readonly IProductApiServiceClient _productApiServiceClient;
        private readonly IProductVariantApiServiceClient _productVariantApiServiceClient;
        /// <summary>
        /// Upper bound for Parallelism, however high the model's cap is set.
        /// </summary>
        private const int MaxPersistThreads = 8;
        /// <summary>
        /// Created on the first parallel PersistNew and reused by later calls, with MaxThreads
        /// reset on every call.
        /// </summary>
        private AdaptiveParallel _persistParallel;

        public BarCodesImport(ModelController modelController, BaseOleDbImportOptions importOptions) : base(modelController, importOptions)
        {
            _inventoryBarCodeApiServiceClient = AppContainer.Resolve<IInventoryBarCodeApiServiceClient>();
            _productApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
            _productVariantApiServiceClient = AppContainer.Resolve<IProductVariantApiServiceClient>();
        }

        protected override Dictionary<string, ExternalBarCode> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;

            // The callback fills one record per row and returns true only when both Code and
            // ProductIdentifier are non-empty. The retriever reports through moreRows whether
            // further rows remain.
            var sourceList = _oleDbDataRetriever.Process(new ProcessRecord<ExternalBarCode>((IDataRecord reader, ExternalBarCode externalBarCode) =>
                {
                    externalBarCode.Code = reader.GetStringOrNull("Code");
                    // Only the product identifier passes through FixNotValidIdentifierChars. The
                    // variant identifier is just trimmed, and a missing one stays null through the
                    // null-conditional call.
                    externalBarCode.ProductIdentifier = reader.GetStringOrNull("ProductIdentifier").FixNotValidIdentifierChars();
                    externalBarCode.VariantIdentifier = reader.GetStringOrNull("VariantIdentifier")?.Trim();

                    return !string.IsNullOrEmpty(externalBarCode.Code) && !string.IsNullOrEmpty(externalBarCode.ProductIdentifier);
                })
                , out moreRows).ToList();

            sourceList = RemoveDuplicates(sourceList, allIdentifiersInSource);

            // With nothing left the result is an empty dictionary, and no product or variant
            // lookup is made.
            if (!sourceList.Any())
            {
                return sourceList.ToDictionary(GetSourceIdentifier, sl => sl);
            }

            // Distinct means each product is requested once, however many bar codes point at it.
            var uniqueProductIdentifiers = sourceList
                .Where(sle => !string.IsNullOrWhiteSpace(sle.ProductIdentifier))
                .Select(sle => sle.ProductIdentifier).Distinct().ToList();
            var sourceProductInfo = new List<ProductInfo>();
            // Requests go out in batches of at most 200 identifiers, so 450 distinct identifiers
            // make three calls.
            foreach (var identifiersBatch in uniqueProductIdentifiers.Split(200))
            {
                // Only per-identifier results with Success are kept. An unknown identifier leaves
                // no entry, so its rows keep no ProductId and AssignBarCode later reports the
                // product as not found.
                var productInfos = _productApiServiceClient
                    .GetProductInfosByIdentifiers(new GetProductInfosByIdentifiersRequest
                    {
                        Identifiers = identifiersBatch,
                    })
                    .UnwrapValue()
                    .Where(r => r.ResultCode == GetResultCode.Success)
                    .Select(s => s.UnwrapValue())
                    .ToList();
                sourceProductInfo.AddRange(productInfos);
                // Cancellation is checked after each batch, so a cancelled run stops between
                // requests.
                Model.CancellationToken.ThrowIfCancellationRequested();
            }

            // Maps each returned product identifier to its id, which is used to fill ProductId on
            // the rows.
            var productsDictionary = sourceProductInfo.ToDictionary(sl => sl.ProductIdentifier, sl => sl.Id);

            foreach (var barcode in sourceList)
            {
                if (productsDictionary.TryGetValue(barcode.ProductIdentifier, out var id))
                {
                    barcode.ProductId = id;
                }
            }

            // Must run after ProductId is filled, because ResolveVariantIds only looks at rows
            // whose product was found.
            ResolveVariantIds(sourceList);

            // Keyed by Code, the same value GetSourceIdentifier returns.
            return sourceList.ToDictionary(GetSourceIdentifier, sl => sl);
        }

        /// <summary>
        /// Resolves <see cref="ExternalBarCode.VariantId"/> for rows whose file names a variant identifier. A
        /// variant is matched by its Sapera identifier or by any of its bar codes, so the key is the owning
        /// product together with a normalized (trimmed, upper-cased) form of either value. One paged retrieval
        /// covers every distinct owning product.
        /// </summary>
        private void ResolveVariantIds(IList<ExternalBarCode> sourceList)
        {
            // Rows whose product was not resolved are left out here, so they are reported as a
            // missing product rather than a missing variant.
            var barcodesTargetingVariant = sourceList
                .Where(it => it.TargetsVariant && it.ProductId.HasValue)
                .ToList();

            if (barcodesTargetingVariant.IsEmpty())
            {
                return;
            }

            var variantIdByKey = new Dictionary<(int ProductId, string VariantIdentifier), int>();

            foreach (var productIdsBatch in barcodesTargetingVariant
                         .Select(it => it.ProductId!.Value)
                         .Distinct()
                         .ToList()
                         .Split(200))
            {
                // Materialised once, so the request factory that GetByPages calls for every page
                // reuses the same id list.
                IList<int> batch = productIdsBatch.ToList();
                var variantPages = EntityByPageRetriever.GetByPages<GetProductVariantPageRequest, ProductVariantPageEntry>(
                    pageArgs => new GetProductVariantPageRequest
                    {
                        ProductIds = batch.New(),
                        PropertiesToLoad = (ProductVariantProperties.Basic | ProductVariantProperties.Barcodes).New(),
                        Offset = pageArgs.Offset,
                        Count = pageArgs.Count,
                    },
                    request => _productVariantApiServiceClient.GetProductVariantPage(request).UnwrapValue());

                foreach (var variant in variantPages.Select(it => it.ProductVariant))
                {
                    foreach (var barCode in variant.BarCodes)
                    {
                        // For product 5, a variant with id 7, identifier "A1" and bar code "x9"
                        // produces the keys (5, "A1") and (5, "X9"), both mapping to 7.
                        variantIdByKey[(variant.ProductId, NormalizeVariantKey(barCode.Code))] = variant.Id;
                    }

                    // Both keys of one variant map to the same id, so their order does not matter.
                    // If two variants of a product share a key, the one written last wins.
                    variantIdByKey[(variant.ProductId, NormalizeVariantKey(variant.Identifier))] = variant.Id;
                }

                Model.CancellationToken.ThrowIfCancellationRequested();
            }

            foreach (var barcode in barcodesTargetingVariant)
            {
                // A source value of " a1 " normalises to "A1" and so matches the key built from
                // the variant's identifier.
                if (variantIdByKey.TryGetValue(
                        (barcode.ProductId!.Value, NormalizeVariantKey(barcode.VariantIdentifier)), out var variantId))
                {
                    barcode.VariantId = variantId;
                }
            }
        }

        /// <summary>
        /// A null becomes an empty string, so a key is never built from null. For example, " ab-1 "
        /// becomes "AB-1".
        /// </summary>
        private static string NormalizeVariantKey(string value) =>
            value?.Trim().ToUpperInvariant() ?? string.Empty;

        /// <summary>
        /// Fetches existing bar codes page by page for the requested codes, leaving out blank or
        /// whitespace-only identifiers.
        /// </summary>
        protected override IList<ProductBarCode> GetDestinationList(HashSet<string> identifiersToFetch)
            => EntityByPageRetriever.GetByPages(pageArgs =>
                    new GetInventoryBarcodePageRequest
                    {
                        Codes = identifiersToFetch.Where(s => !string.IsNullOrEmpty(s.Trim())).ToList().New(),
                        Offset = pageArgs.Offset,
                        Count = pageArgs.Count,
                    }, request
                        => _inventoryBarCodeApiServiceClient.GetInventoryBarcodePage(request).UnwrapValue());

        protected override string GetDestinationIdentifier(ProductBarCode dest)
        {
            return dest.Code;
        }

        protected override string GetSourceIdentifier(ExternalBarCode src)
        {
            return src.Code;
        }

        protected override void GetModificationInfo(ExternalBarCode source, ProductBarCode destination,
            BaseModificationInfo baseModificationInfo)
        {
            // The labels read "ProductIdentifier" and "VariantIdentifier", but the values compared
            // are the resolved ids against the destination's owner ids.
            baseModificationInfo.AddModificationInfo("ProductIdentifier", source.ProductId,
                destination.ProductId, 0.0m);
            baseModificationInfo.AddModificationInfo("VariantIdentifier", source.VariantId, destination.ProductVariantId,
                0.0m);
        }

        /// <summary>
        /// A cap of 0 gives 1, a cap of 4 gives 4, and a cap of 12 gives 8.
        /// </summary>
        private int Parallelism => Math.Clamp(Model.MaxParallelCallsCap, 1, MaxPersistThreads);

        protected override int PersistBatchSize =>
            Parallelism <= 1 ? base.PersistBatchSize : Math.Max(_chunkSize, 100);

        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalBarCode> source)
        {
            // One entry per code is created before any worker starts. Workers then only read the
            // dictionary and write into their own OperationResult.
            var result = new Dictionary<string, OperationResult>();
            foreach (var externalBarCode in source)
            {
                result.Add(externalBarCode.Code, new OperationResult());
            }

            // Bar codes are grouped by their owning product or variant, so updates to one owner never run
            // concurrently. The caller's token is shared with every worker.
            var owners = source
                .GroupBy(it => (it.ProductId, it.VariantId))
                .Select(it => it.ToList())
                .ToList();

            var parallelism = Parallelism;
            // With one thread or a single owner group, rows are assigned one after another on the
            // calling thread.
            if (parallelism == 1 || owners.Count < 2)
            {
                foreach (var barCode in source)
                {
                    AssignBarCode(barCode, null, result[barCode.Code]);
                }

                return result;
            }

            _persistParallel ??= new AdaptiveParallel(parallelism);
            _persistParallel.MaxThreads = parallelism;
            // Reports the thread count the adaptive runner is actually using.
            Model.ParallelCalls = _persistParallel.Threads;

            // Captured on the calling thread, because the workers run on other threads.
            var token = TokenContext.Current.GetCurrentToken();

            try
            {
                _persistParallel.ForEach(owners, codes =>
                {
                    // The scope makes the captured token current for this owner group and is
                    // disposed when the group finishes.
                    using var scope = TokenContext.BeginScope(token);

                    foreach (var barCode in codes)
                    {
                        AssignBarCode(barCode, null, result[barCode.Code]);
                    }
                }, Model.CancellationToken);
            }
            catch (OperationCanceledException)
            {
                // Gives the base helper the chance to handle a requested cancellation. Otherwise
                // the original exception is rethrown unchanged.
                ThrowIfCancelRequest(Model.CancellationToken);
                throw;
            }

            return result;
        }

        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel,
            ExternalBarCode source,
            ProductBarCode destination)
        {
            var operationResult = new OperationResult();
            // Passing the destination makes AssignBarCode release the bar code from its current
            // owner before adding it again.
            AssignBarCode(source, destination, operationResult);
            return operationResult;
        }

        /// <summary>
        /// Assigns a bar code to its product or — when the row targets a variant — to its variant. An existing
        /// user-defined bar code is first removed from its current owner. The owning product or variant is
        /// resolved in <see cref="GetSourceList"/> before matching.
        /// </summary>
        private void AssignBarCode(ExternalBarCode src, ProductBarCode existingBarCode, OperationResult operationResult)
        {
            // Checks run in a fixed order: missing product, missing variant, generated kind,
            // release, then add. Each failure records one error and stops.
            if (src.ProductId == null)
            {
                operationResult.Add(new Error(ErrorCode.NotExists,
                    $"Product identifier {src.ProductIdentifier} is not found in Sapera", ""));
                return;
            }

            if (src.TargetsVariant && src.VariantId == null)
            {
                operationResult.Add(new Error(ErrorCode.NotExists,
                    $"Variant identifier {src.VariantIdentifier} is not found on product {src.ProductIdentifier} in Sapera — no variant of that product has it as its identifier or as one of its bar codes", ""));
                return;
            }

            // Bar codes of any kind other than user-defined are rejected before any service call
            // is made.
            if (existingBarCode != null && existingBarCode.Kind != ProductBarCodeKind.UserDefined)
            {
                operationResult.Add(new Error(ErrorCode.Validation,
                    $"Bar code {src.Code} is a {existingBarCode.Kind} bar code generated by Sapera and cannot be reassigned", ""));
                return;
            }

            // If the removal fails, its error is already recorded and the add is not attempted.
            if (existingBarCode != null && !ReleaseExistingBarCode(existingBarCode, operationResult))
            {
                return;
            }

            // The supplier id of the existing bar code is carried over. New rows have no existing
            // bar code, so they pass a null supplier id.
            var supplierId = (existingBarCode?.SupplierId).New();

            // A resolved VariantId sends the bar code to that variant. Otherwise it is added to
            // the product.
            var error = src.VariantId is { } variantId
                ? ErrorOrNull(_productVariantApiServiceClient
                    .UpdateProductVariant(new UpdateProductVariantCommand
                    {
                        EntityId = variantId,
                        ModelUpdates = new List<IModelUpdateContract<ProductVariantUpdateModel>>
                        {
                            new AddProductVariantBarCodeModelUpdate
                            {
                                Code = src.Code,
                                SupplierId = supplierId,
                            },
                        },
                    }))
                : ErrorOrNull(_productApiServiceClient
                    .UpdateProduct(new UpdateProductCommand
                    {
                        EntityId = src.ProductId.Value,
                        ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>
                        {
                            new AddProductBarCodeModelUpdate
                            {
                                Code = src.Code,
                                SupplierId = supplierId,
                            },
                        },
                    }));

            if (error != null)
            {
                operationResult.Add(error);
            }
        }

        /// <summary>
        /// Returns the response's error only when the response is failed, and null otherwise, so
        /// callers just test for null.
        /// </summary>
        private static Error ErrorOrNull<T>(Response<T> response)
        {
            return response.IsFailed ? response.Error : null;
        }

        /// <summary>
        /// Removes an existing bar code from its owning product or variant through the owner's own update
        /// pipeline, and reports whether the removal succeeded.
        /// </summary>
        private bool ReleaseExistingBarCode(ProductBarCode existingBarCode, OperationResult operationResult)
        {
            // The current owner is the variant when ProductVariantId has a value, and otherwise
            // the product named by ProductId.
            var removeError = existingBarCode.ProductVariantId is int existingVariantId
                ? ErrorOrNull(_productVariantApiServiceClient
                    .UpdateProductVariant(new UpdateProductVariantCommand
                    {
                        EntityId = existingVariantId,
                        ModelUpdates = new List<IModelUpdateContract<ProductVariantUpdateModel>>
                        {
                            new RemoveProductVariantBarCodeModelUpdate
                            {
                                BarCodeId = existingBarCode.Id,
                            },
                        },
                    }))
                : ErrorOrNull(_productApiServiceClient
                    .UpdateProduct(new UpdateProductCommand
                    {
                        EntityId = existingBarCode.ProductId,
                        ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>
                        {
                            new RemoveProductBarCodeModelUpdate
                            {
                                BarCodeId = existingBarCode.Id,
                            },
                        },
                    }));

            if (removeError != null)
            {
                operationResult.Add(removeError);
                // Returning false lets AssignBarCode skip the add after a failed removal.
                return false;
            }

            return true;
        }

        protected override OperationResult Delete(ProductBarCode newEntity)
        {
            var operationResult = new OperationResult();

            // Generated bar codes are never removed, and only user-defined ones reach the release
            // call.
            if (newEntity.Kind != ProductBarCodeKind.UserDefined)
            {
                operationResult.Add(new Error(ErrorCode.Validation,
                    $"Bar code {newEntity.Code} is a {newEntity.Kind} bar code generated by Sapera and cannot be deleted", ""));
                return operationResult;
            }

            // The boolean result is not needed here, because any removal error is already in
            // operationResult.
            ReleaseExistingBarCode(newEntity, operationResult);
            return operationResult;
        }
    }
}
