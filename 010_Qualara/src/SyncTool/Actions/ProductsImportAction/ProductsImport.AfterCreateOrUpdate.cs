/*
 * Runs the follow-up work for each imported product after it has been created or updated, and
 * holds the helpers that work relies on. AfterCreateOrUpdate reads which fields the modification
 * marks as changed and, for each one, calls the matching service: stock-draft entries, suppliers,
 * min/max purchase quantities, instance sales prices and organizational-unit cost prices. Stock
 * entries share the appendix number and created-entry counter with BookStock, which books the
 * draft and opens a new appendix. The file also covers bar-code conflict handling and merging,
 * image upload from local paths or URLs, product deletion, and building the source list with its
 * identifier resolution.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public partial class ProductsImport
        : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
    {
        /// <summary>
        /// Each step runs only when its fields are marked modified on the modification. Failures in
        /// the min/max and cost price steps are recorded as warnings on result and do not stop the
        /// later steps.
        /// </summary>
        private void AfterCreateOrUpdate(ProductModifications modification, ExternalProduct source, int productId, OperationResult result)
        {
            AddOldIdentifierBarCodeIfNeeded(modification, source, productId, result);

            // A missing sales price is sent as 0. The stock count is cast from its nullable form
            // because the null case is already excluded here.
            if (source.StockCount != null)
                SetStockLevel(modification, productId, (decimal)source.StockCount, source.CostPrice, source.SalesPrice??0, result);

            if (IsBaseSupplierProductFieldsModified(modification) || modification.IsFieldModified("SupplierProductIsMain"))
            {
                // When the supplier was created together with the product, it is not added or
                // updated a second time.
                if (!modification.SupplierCreatedWithProduct)
                    AddOrUpdateProductSuppliers(source, productId, modification, result);
            }

            if (modification.IsFieldModified("RemoveOtherSuppliers"))
                RemoveProductSuppliers(source, modification, result);

            // If only one bound was changed, the other bound is still sent, and a missing value
            // becomes 0.
            if (modification.IsFieldModified("MinQuantity") || modification.IsFieldModified("MaxQuantity"))
            {
                var updateMinMaxSettings = new UpdateProductPurchaseQuantitySettingsCommand
                {
                    ProductId = productId,
                    OrganizationalUnitId = Optional.New(OrganizationalUnitId),
                    MinQuantity = source.MinQuantity ?? 0,
                    MaxQuantity = source.MaxQuantity ?? 0
                };

                var updateMinMaxSettingsResponse = _apiResolver.ProductApiServiceClient.UpdateProductPurchaseQuantitySettings(updateMinMaxSettings);
                if (updateMinMaxSettingsResponse.IsFailed)
                    result.Warnings.Add("Cannot add min / max settings");
            }

            // Every listed instance gets the source sales price, or 0 when none is given. Unlike
            // the min/max step, this response goes through EnsureSuccess instead of being added to
            // result as a warning.
            foreach (var instanceId in modification.UpdateSalesPriceOnInstances)
            {
                var modelUpdates = new List<IModelUpdateContract<ProductInstanceModel>>
                {
                    new SetProductInstanceSalesPriceUpdate {SalesPrice = source.SalesPrice??0},
                };
                _apiResolver.ProductInstanceApiServiceClient.UpdateProductInstance(new UpdateProductInstanceCommand
                {
                    EntityId = instanceId,
                    ModelUpdates = modelUpdates
                }).EnsureSuccess();
            }

            // The remaining steps handle only the organizational-unit cost price, so the method
            // returns when neither cost price field changed.
            if (!modification.IsFieldModified("CostPrice")
                && !modification.IsFieldModified("DefaultCostPrice"))
                return;

            // An OrganizationalUnitId of -1 means no unit is set, so there is nothing to override.
            if (OrganizationalUnitId == -1)
                return;

            // The override is sent only when CostPrice changed without DefaultCostPrice and the
            // value is not 0. Otherwise it stays null. For example, with CostPrice modified and a
            // source cost of 0, nothing is overridden.
            var overrideCostPrice = OrganizationalUnitId != -1
                                    && modification.IsFieldModified("CostPrice")
                                    && !modification.IsFieldModified("DefaultCostPrice")
                                    && source.CostPrice != 0
                ? Optional.New(source.CostPrice) : null;

            // The default cost price override also takes its value from source.CostPrice.
            var overrideCostDefaultCostPrice = OrganizationalUnitId != -1
                                               && modification.IsFieldModified("DefaultCostPrice")
                ? Optional.New(source.CostPrice)
                : null;

            // When the pending dictionary exists, the update is queued instead of sent. Products
            // that share the same (CostPrice, DefaultCostPrice) pair go into one list together
            // with their results.
            if (_pendingNewCostPrices != null)
            {
                var key = (CostPrice: overrideCostPrice?.Value, DefaultCostPrice: overrideCostDefaultCostPrice?.Value);
                if (!_pendingNewCostPrices.TryGetValue(key, out var items))
                    _pendingNewCostPrices[key] = items = new List<(int, OperationResult)>();
                items.Add((productId, result));
                return;
            }

            // Without a pending dictionary, a single-product update is sent straight away.
            var updateCostPriceCommand = new UpdateProductsOverridablePropertiesCommand
            {
                OrganizationalUnitId = Optional.New(OrganizationalUnitId),
                ProductIds = new[] { productId }.ToList(),
                CostPrice = overrideCostPrice,
                DefaultCostPrice = overrideCostDefaultCostPrice
            };

            var response = _apiResolver.ProductApiServiceClient.UpdateProductsOverridableProperties(updateCostPriceCommand);

            if (response.IsFailed)
                result.Warnings.Add("Cannot overwrite cost price");
        }

        /// <summary>
        /// True when any of the three base supplier product fields changed. The caller adds a check
        /// on SupplierProductIsMain on top of this.
        /// </summary>
        private static bool IsBaseSupplierProductFieldsModified(ProductModifications modification) =>
        (
            modification.IsFieldModified("SupplierIdentifier")
            || modification.IsFieldModified("SupplierProductIdentifier")
            || modification.IsFieldModified("SupplierCostPrice")
        );

        /// <summary>
        /// Returns false at once unless AllowToMergeProducts is exactly true, so null also disables
        /// merging. Otherwise it looks up the product that already holds existingBarCode and merges
        /// it into destinationProductId. The returned value is true only when result has no errors.
        /// </summary>
        private bool HandleMergeOfConflictingProduct(ProductModifications productModifications, int destinationProductId, string existingBarCode, OperationResult result)
        {
            if (_importOptions.AllowToMergeProducts != true)
                return false;

            var existingBarCodePage = GetProductWithBarCodesPageResponse(new[] { existingBarCode });
            // SingleOrDefault throws if more than one returned product holds the bar code.
            var conflictingBarCode = existingBarCodePage.UnwrapValue().Entries
                .SingleOrDefault(ent => ent.Product.BarCodes
                .ToList(bc => bc.Code)
                .Contains(existingBarCode));
            // When no product owns the code as a bar code, a 13-character code is also searched as
            // a global trade item number.
            if (conflictingBarCode == null && existingBarCode.Length == 13)
            {
                conflictingBarCode = _apiResolver.ProductApiServiceClient.GetProductPage(new GetProductPageRequest
                {
                    GlobalTradeItemNumbers = Optional.NewList(new[] { existingBarCode }),
                    Count = 100,
                    Offset = 0
                }).UnwrapValue().Entries.SingleOrDefault(ent => ent.Product.GlobalTradeItemNumber == existingBarCode);
            }

            // With no conflicting product the outcome depends only on errors already present in
            // result.
            if (conflictingBarCode == null)
                return !result.Errors.Any();

            // A code that already belongs to the destination product cannot be merged into itself,
            // so a warning is added and false is returned.
            if (conflictingBarCode.Product.Id == destinationProductId)
            {
                productModifications.AddWarning(productModifications.Identifier,
                    string.Format(Properties.Resource.WarnMergeSameProduct, conflictingBarCode.Product.Identifier));
                return false;
            }

            // The conflicting product is the merge source and the destination product is the
            // target.
            var response = _apiResolver.ProductApiServiceClient.MergeProduct(new MergeProductCommand
            {
                FromId = conflictingBarCode.Product.Id,
                ToId = destinationProductId,
            });

            if (response.IsFailed)
            {
                var message = Properties.Resource.WarnMergeFailed + response.Error;
                productModifications.AddWarning(productModifications.Identifier, message);
            }
            else
            {
                productModifications.AddModificationInfo("Merged", null, conflictingBarCode.Product.Identifier, true, true, true);
                var mergeResult = response.UnwrapValue();
                result.Info.Add($"Merged product {mergeResult.SourceProductIdentifier} to {mergeResult.DestinationProductIdentifier} - delete source response code {mergeResult.DeleteSourceProductResult?.Value.Code}");
            }

            return !result.Errors.Any();
        }

        /// <summary>
        /// Builds error text from the product id and appends the identifier when both the call and
        /// its inner result succeed, for example "with id 42 (Identifier X)". It falls back to
        /// "with id 42" otherwise.
        /// </summary>
        private string GetProductIdentifierForError(ProductBarCode barCode)
        {
            var productGetResponse = _apiResolver.ProductApiServiceClient.GetProduct(new GetProductRequest { Id = barCode.ProductId });
            var product = productGetResponse.IsFailed ? null : productGetResponse.UnwrapValue();
            var identifier = product?.IsSuccess() == true ? product.UnwrapValue()?.Identifier : null;
            if (identifier == null)
                return $"with id {barCode.ProductId}";
            return $"with id {barCode.ProductId} (Identifier {identifier})";
        }

        /// <summary>
        /// Requests the first page of up to 100 products that have any of the given bar codes,
        /// loading their bar codes so callers can match on them.
        /// </summary>
        private Response<ProductPageResult> GetProductWithBarCodesPageResponse(IEnumerable<string> existingBarCodes)
        {
            return _apiResolver.ProductApiServiceClient.GetProductPage(new GetProductPageRequest
            {
                BarCodes = existingBarCodes.ToIList().ToOptional(),
                PropertiesToLoad = ProductProperties.Barcodes.ToOptional(),
                Count = 100,
                Offset = 0
            });
        }

        /// <summary>
        /// Adds an image update to a product's model updates only when CreateMediaImageIfNeeded
        /// returns a media item id.
        /// </summary>
        private void AddImagesModelUpdatesIfNeeded(ProductModifications productModifications, string productIdentifier, string fieldName, string imageUrl, bool isPrimary, string alternativeText, List<IModelUpdateContract<ProductUpdateModel>> modelUpdates, OperationResult result)
        {
            var mediaItemId = CreateMediaImageIfNeeded(productModifications, productIdentifier, fieldName, imageUrl, result);
            if (mediaItemId != null)
            {
                modelUpdates.Add(new AddProductImageModelUpdate
                {
                    IsPrimary = new Optional<bool> { Value = isPrimary },
                    MediaItemId = mediaItemId.Value,
                    AlternativeText = alternativeText.ToOptional()
                });
            }
        }

        /// <summary>
        /// Same as the product overload, but builds a variant image update for variant model
        /// updates.
        /// </summary>
        private void AddImagesModelUpdatesIfNeeded(ProductModifications productModifications, string productIdentifier, string fieldName, string imageUrl, bool isPrimary, string alternativeText, List<IModelUpdateContract<ProductVariantUpdateModel>> modelUpdates, OperationResult result)
        {
            var mediaItemId = CreateMediaImageIfNeeded(productModifications, productIdentifier, fieldName, imageUrl, result);
            if (mediaItemId != null)
            {
                modelUpdates.Add(new AddProductVariantImageModelUpdate
                {
                    IsPrimary = new Optional<bool> { Value = isPrimary },
                    MediaItemId = mediaItemId.Value,
                    AlternativeText = alternativeText.ToOptional()
                });
            }
        }

        /// <summary>
        /// Returns null when the field is unmodified, when the file cannot be found or downloaded,
        /// or when its extension is not a supported image type. Otherwise it uploads the file and
        /// returns the new media item id.
        /// </summary>
        private int? CreateMediaImageIfNeeded(ProductModifications productModifications, string productIdentifier, string fieldName, string imageUrl, OperationResult result)
        {
            if (!productModifications.IsFieldModified(fieldName))
                return null;

            var hasImageToDelete = false;
            var tempFile = "";
            int? mediaItemId = null;

            try
            {
                // The image location is tried first as a path, then relative to ImageFolder, and
                // last as a URL to download.
                var fileExists = System.IO.File.Exists(imageUrl);

                if (!fileExists)
                {
                    // A null ImageFolder becomes "", which leaves the relative path as given.
                    var tempFileName = System.IO.Path.Combine(_importOptions.ImageFolder ?? "", imageUrl);
                    fileExists = System.IO.File.Exists(tempFileName);
                    if (fileExists)
                        imageUrl = tempFileName;
                }

                if (!fileExists)
                {
                    try
                    {
                        var extension = System.IO.Path.GetExtension(imageUrl);

                        var client = new System.Net.WebClient();
                        // The temp file takes the extension from the URL, because the media type
                        // below is chosen from the file extension.
                        tempFile = System.IO.Path.ChangeExtension(System.IO.Path.GetTempFileName(), extension);
                        client.DownloadFile(imageUrl, tempFile);
                        // Only downloaded files are marked for deletion, so local source images
                        // are never removed by the finally block.
                        hasImageToDelete = true;
                    }
                    catch (Exception e)
                    {
                        // After a failed download tempFile does not point to an existing file, so
                        // the upload below is skipped and null is returned.
                        result.Warnings.Add($"Download of image failed {e} {tempFile}");
                    }
                }
                else
                {
                    tempFile = imageUrl;
                }

                var fileName = GetImageFileNameFromUrl(imageUrl);

                // The extension is lower-cased so that, for example, ".JPG" and ".jpg" map to the
                // same media type.
                var ext = System.IO.Path.GetExtension(tempFile)?.ToLower();

                if (System.IO.File.Exists(tempFile))
                {
                    var mediaType = ext switch
                    {
                        ".jpg" => "image/jpeg",
                        ".jpeg" => "image/jpeg",
                        ".gif" => "image/gif",
                        ".tif" => "image/tiff",
                        ".webp" => "image/webp",
                        ".png" => "image/png",
                        _ => null
                    };

                    // Unsupported extensions return null. The finally block still removes a
                    // downloaded temp file.
                    if (string.IsNullOrEmpty(mediaType))
                        return null;

                    using (var stream = System.IO.File.OpenRead(tempFile))
                    {
                        try
                        {
                            // The upload is asynchronous, but Result blocks until it finishes, so
                            // the stream is still open while it is read.
                            var responseTask = _apiResolver.MediaItemApiServiceClient.CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand
                            {
                                FileName = fileName,
                                MediaItemName = productIdentifier,
                                FileRepresentation = stream,
                                MediaType = mediaType
                            });
                            if (responseTask.IsFaulted || responseTask.Result.IsFailed)
                            {
                                result.Warnings.Add($"Could not create media item {fileName} Error: {responseTask.Result.Error}");
                            }

                            mediaItemId = responseTask.Result.UnwrapValue();
                        }
                        catch (Exception e)
                        {
                            result.Warnings.Add($"Could not create media item {fileName} Error: {e}");
                        }
                    }
                }
            }
            finally
            {
                // This runs on every exit path, including the early return for an unknown media
                // type.
                if (hasImageToDelete)
                    System.IO.File.Delete(tempFile);
            }

            return mediaItemId;
        }

        /// <summary>
        /// Books the current stock draft. On success a new appendix is created, so later entries go
        /// to a fresh appendix number.
        /// </summary>
        private void BookEntries(OperationResult operationResult)
        {
            var bookResult = _apiResolver.StockDraftClient.BookStockDraft(new BookStockDraftCommand
            {
                StockDraftId = StockDraft.Id
            });
            if (bookResult.IsFailed)
                operationResult.Add(bookResult.ErrorOrValue.Error);
            else
            {
                SetNextAppendixNo();
            }
        }

        /// <summary>
        /// Adds one stock-draft entry for the product and books the draft after every 100th
        /// successfully created entry.
        /// </summary>
        private void SetStockLevel(ProductModifications modifications, int productId, decimal stockCount, decimal? costPrice, decimal? salesPrice, OperationResult operationResult)
        {
            if (StockDraft == null)
                throw new Exception("Cannot find stock draft " + _importOptions.StockDraft);

            // An appendix number of 0 means none has been created yet, so the first entry fetches
            // one.
            if (_appendixNumber == 0)
                SetNextAppendixNo();

            // A settlement draft records the absolute count, while other kinds record the
            // difference from the destination's current count. For example, source 10 and
            // destination 7 give an entry of 3, and a missing destination count counts as 0.
            var newCount = StockDraft.Kind == StockDraftKind.Settlement
                             ? stockCount
                             : stockCount - (modifications?.DestinationStockCount ?? 0M);
            var createResult = _apiResolver.StockDraftEntryClient.CreateStockDraftEntry(new CreateStockDraftEntryCommand
            {
                Count = newCount,
                ProductId = productId,
                StockDraftId = StockDraft.Id,
                AppendixNo = _appendixNumber,
                CostPrice = new Optional<decimal>() { Value = costPrice ?? 0M},
                ProductLocationId = DefaultProductLocation.Id,
                StockDate = DateTimeOffset.Now,
                SalesPrice = new Optional<decimal>() { Value = salesPrice ?? 0M },
                OrganizationalUnitId = OrganizationalUnitId
            });
            if (createResult.IsFailed)
                operationResult.Add(createResult.ErrorOrValue.Error);
            else
                _stockCreatedCount++;

            // The counter rises only on success, so booking happens at 100, 200 and so on. A
            // failed entry that leaves the counter on a multiple of 100 books again.
            if (_stockCreatedCount % 100 == 0 && _stockCreatedCount > 0)
                BookStock(operationResult);
        }

        /// <summary>
        /// Stores the appendix number returned by the service in the shared field used by
        /// SetStockLevel.
        /// </summary>
        private void SetNextAppendixNo()
        {
            var appendixNo = _apiResolver.AppendixApi.CreateStockAppendix(new CreateStockAppendixCommand()
            {
                StockDraftId = StockDraft.Id
            });
            _appendixNumber = appendixNo.UnwrapValue().AppendixNo;
        }

        /// <summary>
        /// Skips booking when there is no draft or no entry has been created yet.
        /// </summary>
        private void BookStock(OperationResult operationResult)
        {
            if (StockDraft == null || _stockCreatedCount == 0)
                return;
            BookEntries(operationResult);
        }

        /// <summary>
        /// Deletes the destination product and maps each mark-as-deleted result code to either a
        /// trace message or an error.
        /// </summary>
        protected override OperationResult Delete(DestinationProductExtendend newEntity)
        {
            OperationResult operationResult = new OperationResult();
            var response = _apiResolver.ProductApiServiceClient.DeleteProduct(new DeleteProductCommand()
            {
                ProductId = newEntity.ProductPageEntry.Product.Id
            });
            if (response.IsFailed)
                operationResult.Add(response.Error);
            else
            {
                var deleteResult = response.UnwrapValue();
                if (deleteResult.Code == MarkAsDeletedResultCode.Success)
                    Trace("Product " + GetDestinationIdentifier(newEntity) + " deleted");
                else if (deleteResult.Code == MarkAsDeletedResultCode.EntityNotFound)
                    operationResult.Add(new Error(ErrorCode.ConcurrencyConflict, "Cannot delete product " + GetDestinationIdentifier(newEntity) + ": Does not exists", ""));
                else if (deleteResult.Code == MarkAsDeletedResultCode.EntityIsInUse)
                    operationResult.Add(new Error(ErrorCode.CannotDeleteEntityInUse, "Cannot delete product " + GetDestinationIdentifier(newEntity) + ": Product in use", ""));
                else if (deleteResult.Code == MarkAsDeletedResultCode.EntityIsAlreadyMarkedAsDeleted)
                    operationResult.Add(new Error(ErrorCode.AlreadyExists, "Cannot delete product " + GetDestinationIdentifier(newEntity) + ": Already deleted", ""));
                else
                    throw ExhaustiveMatch.Failed(deleteResult.Code);
            }

            return operationResult;
        }

        /// <summary>
        /// Gives a bar-code conflict error a readable message that lists the conflicting codes. Any
        /// other error uses the base formatting.
        /// </summary>
        protected override string GetError(Error error)
        {
            if (GetConflictingBarCode(error, out var conflictingBarCode))
                return "BarCode also exists for other product " + string.Join(",", conflictingBarCode);

            return base.GetError(error);
        }

        /// <summary>
        /// Looks for the first known conflict message inside the error data. If one is found, the
        /// text after it is split on "' or '", so "A' or 'B" becomes ["A", "B"].
        /// </summary>
        private static bool GetConflictingBarCode(Error error, out string[] conflictingBarCode)
        {
            var errorData = error.Data ?? "";
            var found = ProductImportSqlError.ConflictingErrorMessages.FirstOrDefault(barcodeError => errorData.Contains(barcodeError));
            if (found != null)
            {
                conflictingBarCode = (GetConflictingBarCode(errorData, found) ?? "").Split(new[] { "' or '" }, StringSplitOptions.None);
                return true;
            }

            conflictingBarCode = null;
            return false;
        }

        private static string GetConflictingBarCode(string errorData, string conflictingBarCodeError)
        {
            // Uses the first line that holds the message. The substring is taken only when the
            // message starts after the first character of that line; otherwise null is returned.
            var line = errorData.Split(new[] { '\r', '\n' }).FirstOrDefault(line => line.Contains(conflictingBarCodeError)) ?? "";
            var start = line.IndexOf(conflictingBarCodeError, StringComparison.Ordinal);
            var size = line.Length - start;
            if (start > -1 && size < line.Length)
            {
                line = line.Substring(start, size);
            }
            else
            {
                return null;
            }

            // Removes the message, keeps the text up to the first ')' or quote character, and
            // upper-cases it. For example, "abc')" becomes "ABC".
            return (line.Replace(conflictingBarCodeError, "").Split(new[] { ')', '\'' }).FirstOrDefault() ?? "").ToUpper();
        }

        /// <summary>
        /// Order matters: suppliers are cached and cost prices applied before identifiers are
        /// resolved. Duplicates are removed only after resolution, so they are judged on the final
        /// identifiers, and the result is keyed by the source identifier.
        /// </summary>
        protected override Dictionary<string, ExternalProduct> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            var sourceList = _sourceProductRetriever.GetSourceList(out moreRows, allIdentifiersInSource, _possibleAttributes);
            CacheSuppliers(sourceList);

            _discountCodePricing.ApplyCostPrices(sourceList);

            // Supplier-product matching runs before bar-code resolution only when that option is
            // on.
            if (_importOptions.PreferMatchOnSupplierProduct)
                ResolveIdentifiersByMatchCascade(sourceList);

            ResolveIdentifiersBasedOnBarCodes(sourceList);

            var result = RemoveDuplicates(sourceList, allIdentifiersInSource).ToDictionary(GetSourceIdentifier, src => src);
            CacheMergeToIdentifierProducts(sourceList);
            return result;
        }

        /// <summary>
        /// Only products with a product or variant bar code are resolved, and nothing is requested
        /// when there are none.
        /// </summary>
        private void ResolveIdentifiersBasedOnBarCodes(List<ExternalProduct> sourceList)
        {
            var barCodes = sourceList
                .Where(ep => ep.ProductOrVariantBarCode != null)
                .ToList(ep => ep.ProductOrVariantBarCode);
            if (!barCodes.Any())
                return;

            var result = ResolveBarCodes(barCodes);

            _sourceProductRetriever.ProcessBarCodes(sourceList, result.Products, result.Variants, result.BarCodes);
        }
    }
}
