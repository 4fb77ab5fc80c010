/*
 * Holds the per-product update steps for a product import. Each step takes the modifications
 * computed for one external product and its matching destination product. Some steps call the
 * product or webshop-category API directly, and others append model updates to a list that one
 * update command later carries. Most failures become errors or warnings in the shared
 * OperationResult rather than exceptions; the EAN barcode removal only logs. The boolean handlers
 * report whether a delete succeeded or a deactivation was requested, and HandleUpdateFailure
 * retries a failed product update, passing the final response back through its ref parameter.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.WebShop.Web.ServiceClients;
using ExhaustiveMatching;
using static Qualara.SyncTool.Actions.BaseClasses.BaseImportActionParameterNames;

namespace Qualara.SyncTool.Actions.ProductsImportAction;

public partial class ProductsImport: BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
{
    /// <summary>
    /// Sends one UpdateWebshopCategory call per category in WebShopCategoriesToBeAdded, each
    /// carrying a single AddInventoryCategoryProductsUpdate for this product, and adds one warning
    /// per failed call; successful calls leave nothing in result.
    /// </summary>
    private void MapProductToWebShopCategoryIfNeeded(ProductModifications modification, ProductPageEntry destination, OperationResult result)
    {
        // The query is lazy, so no API call is made until the foreach below enumerates it;
        // enumerating it a second time would send every category update again.
        var variant1UpdateResult = modification.WebShopCategoriesToBeAdded
            .Select(webShopCategoryToBeMapped => new
                { webShopCategoryToBeMapped, categoryMappingModelUpdate = new List<IModelUpdateContract<WebshopCategory>>{
                            new AddInventoryCategoryProductsUpdate()
                            {
                                // InventoryCategoryId comes from the destination product's own
                                // category, while the webshop category being updated is used only
                                // as the command's EntityId.
                                InventoryProductIds = [destination.Product.Id],
                                InventoryCategoryId = destination.Product.Category.Id,
                                OrganizationalUnitId = OrganizationalUnitId
                            }
                    } }).Select(a => _apiResolver.WebShopCategoryApiService.UpdateWebshopCategory(new UpdateWebshopCategoryCommand()
            {
                EntityId = a.webShopCategoryToBeMapped.Id,
                ModelUpdates = a.categoryMappingModelUpdate
            })).Where(updateWebShopCategoryResponse => updateWebShopCategoryResponse.IsFailed);


        foreach (var failedUpdateResponse in variant1UpdateResult)
        {
            // The warning text does not name the category, so two failed categories leave two
            // identical entries in result.
            result.Warnings.Add("Could not map product to WebShop category");
        }
    }

    /// <summary>
    /// Returns true only when the delete request succeeds and the service reports Success. A failed
    /// request or any other known result code records an error and returns false, and an
    /// unrecognised code throws instead.
    /// </summary>
    private bool HandleDeleteIfNeeded(ProductModifications modification, ProductPageEntry destination, OperationResult result)
    {
        // IsDelete is the parameter-name constant imported statically from
        // BaseImportActionParameterNames.
        if (modification.IsFieldModified(IsDelete))
        {
            var deleteResult = _apiResolver.ProductApiServiceClient.DeleteProduct(new DeleteProductCommand()
            {
                ProductId = destination.Product.Id
            });

            // A failed response carries its own Error, so nothing is unwrapped and control falls
            // through to the final return false.
            if (deleteResult.IsFailed)
            {
                result.Errors.Add(deleteResult.Error);
            }
            else
            {
                var deleteResultCode = deleteResult.UnwrapValue().Code;

                switch (deleteResultCode)
                {
                    case MarkAsDeletedResultCode.Success:
                        return true;

                    // Not-found, in-use and already-deleted outcomes each map to a different
                    // ErrorCode; the first two carry empty message and detail strings.
                    case MarkAsDeletedResultCode.EntityNotFound:
                        result.Errors.Add(new Error(ErrorCode.Validation, "", ""));
                        break;

                    case MarkAsDeletedResultCode.EntityIsInUse:
                        result.Errors.Add(new Error(ErrorCode.MethodNotFound, "", ""));
                        break;

                    case MarkAsDeletedResultCode.EntityIsAlreadyMarkedAsDeleted:
                        result.Errors.Add(new Error(ErrorCode.InternalError, "Already deleted", ""));
                        break;

                    default:
                        // ExhaustiveMatch.Failed builds an exception for a code outside the cases
                        // above, so a new MarkAsDeletedResultCode member surfaces as a thrown
                        // exception rather than a silent false.
                        throw ExhaustiveMatch.Failed(deleteResultCode);
                }
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true whenever IsDeactivate is marked modified, even if the disable call fails, so
    /// the return value means deactivation was attempted, not that it succeeded.
    /// </summary>
    private bool HandleDeactivateIfNeeded(ProductModifications modification, ProductPageEntry destination, OperationResult result)
    {
        if (modification.IsFieldModified("IsDeactivate"))
        {
            // The command carries only the disable update, so it is sent on its own, apart from
            // any other product changes.
            var modelUpdates =
            new List<IModelUpdateContract<ProductUpdateModel>> {
                    new DisableProductModelUpdate()
            };

            var disableResult = _apiResolver.ProductApiServiceClient
                                    .UpdateProduct(new UpdateProductCommand()
                                    {
                                        EntityId = destination.Product.Id,
                                        ModelUpdates = modelUpdates
                                    });
            if (disableResult.IsFailed)
            {
                result.Errors.Add(disableResult.Error);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Appends variant image updates to the caller's list: one removal per id in
    /// ProductImagesToBeRemoved, then one AddImagesModelUpdatesIfNeeded call per image slot, so
    /// removals precede any additions in list order.
    /// </summary>
    private void AddVariantImageModificationModelUpdatesIfNeeded(ProductModifications modification, ExternalProduct source,
    OperationResult result, List<IModelUpdateContract<ProductVariantUpdateModel>> modelUpdates)
    {
        // The same ProductImagesToBeRemoved collection also feeds the product-level method below;
        // here each id becomes a variant image removal.
        foreach (int productVariantImageIdToBeRemoved in modification.ProductImagesToBeRemoved)
        {
            modelUpdates.Add(new RemoveProductVariantImageModelUpdate()
            {
                ProductImageId = productVariantImageIdToBeRemoved
            });
        }

        // Only the primary slot passes true for the boolean argument and all twelve numbered slots
        // pass false; nameof gives each slot a distinct field name, and every slot is keyed by
        // VariantIdentifier.
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantPrimaryImageUrl), source.VariantPrimaryImageUrl, true, source.VariantPrimaryImageDescription, modelUpdates, result);

        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl1), source.VariantImageUrl1, false, source.VariantImageDescription1, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl2), source.VariantImageUrl2, false, source.VariantImageDescription2, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl3), source.VariantImageUrl3, false, source.VariantImageDescription3, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl4), source.VariantImageUrl4, false, source.VariantImageDescription4, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl5), source.VariantImageUrl5, false, source.VariantImageDescription5, modelUpdates, result);

        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl6), source.VariantImageUrl6, false, source.VariantImageDescription6, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl7), source.VariantImageUrl7, false, source.VariantImageDescription7, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl8), source.VariantImageUrl8, false, source.VariantImageDescription8, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl9), source.VariantImageUrl9, false, source.VariantImageDescription9, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl10), source.VariantImageUrl10, false, source.VariantImageDescription10, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl11), source.VariantImageUrl11, false, source.VariantImageDescription11, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.VariantIdentifier, nameof(source.VariantImageUrl12), source.VariantImageUrl12, false, source.VariantImageDescription12, modelUpdates, result);
    }

    /// <summary>
    /// Product-level counterpart of the variant method, with the same order of removals, primary
    /// slot, then slots 1 to 12, but keyed by Identifier and producing ProductUpdateModel updates.
    /// </summary>
    private void AddImageModificationModelUpdatesIfNeeded(ProductModifications modification, ExternalProduct source,
        OperationResult result, List<IModelUpdateContract<ProductUpdateModel>> modelUpdates)
    {
        foreach (int productImageIdToBeRemoved in modification.ProductImagesToBeRemoved)
        {
            modelUpdates.Add(new RemoveProductImageModelUpdate()
            {
                ProductImageId = productImageIdToBeRemoved
            });
        }

        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.PrimaryImageUrl), source.PrimaryImageUrl, true, source.PrimaryImageDescription, modelUpdates, result);

        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl1), source.ImageUrl1, false, source.ImageDescription1, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl2), source.ImageUrl2, false, source.ImageDescription2, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl3), source.ImageUrl3, false, source.ImageDescription3, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl4), source.ImageUrl4, false, source.ImageDescription4, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl5), source.ImageUrl5, false, source.ImageDescription5, modelUpdates, result);

        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl6), source.ImageUrl6, false, source.ImageDescription6, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl7), source.ImageUrl7, false, source.ImageDescription7, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl8), source.ImageUrl8, false, source.ImageDescription8, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl9), source.ImageUrl9, false, source.ImageDescription9, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl10), source.ImageUrl10, false, source.ImageDescription10, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl11), source.ImageUrl11, false, source.ImageDescription11, modelUpdates, result);
        AddImagesModelUpdatesIfNeeded(modification, source.Identifier, nameof(source.ImageUrl12), source.ImageUrl12, false, source.ImageDescription12, modelUpdates, result);
    }

    /// <summary>
    /// Retries a failed product update and returns true if the last response still failed. The ref
    /// parameter is overwritten by each retry, so the caller sees the final response; modelUpdates
    /// and command.ModelUpdates are both changed in place.
    /// </summary>
    private bool HandleUpdateFailure(ProductModifications modification, ProductPageEntry destination, List<IModelUpdateContract<ProductUpdateModel>> modelUpdates, 
        UpdateProductCommand command, OperationResult result, ref Response<ProductUpdateResult> updateProductResponse)
    {
        // The one-at-a-time retry runs only when the error data contains this exact foreign-key
        // message and more than one barcode removal was requested; a single removal goes straight
        // to the conflict handling below.
        if (updateProductResponse.Error.Data.Contains("System.InvalidOperationException: The operation failed: The relationship could not be changed because one or more of the foreign-key properties is non-nullable.")
            && modification.BarCodesToBeRemoved.Count > 1)
        {
            RemoveProductBarCodeModelUpdate keepFirst;

            // remove one by one, keeping revised ModelUpdates over iterations. Keep track of removeds so we don't attempt re-removing
            do
            {
                // Each pass sends every non-removal update plus only the first remaining barcode
                // removal, then drops that removal from modelUpdates. Example with [Change, R1,
                // R2, R3]: the sends are [Change, R1], [Change, R2], [Change, R3], then [Change]
                // once keepFirst is null, which ends the loop; a failed response ends it earlier.
                var removesDone = modelUpdates
                                    .Where(mu => mu is RemoveProductBarCodeModelUpdate)
                                    .Select(mu => mu as RemoveProductBarCodeModelUpdate).ToList();

                var revisedModelUpdates = modelUpdates.ToList();
                keepFirst = removesDone.FirstOrDefault();
                if (keepFirst!=null) modelUpdates.Remove(keepFirst);

                foreach (var removeDone in removesDone.Where(@remove => @remove != keepFirst))
                {
                    revisedModelUpdates.Remove(removeDone);
                }
                // command.ModelUpdates points at the trimmed copy only for this call and is then
                // set back to modelUpdates, which from here on lacks every removal already taken
                // and is what each later retry sends.
                command.ModelUpdates = revisedModelUpdates;
                updateProductResponse = _apiResolver.ProductApiServiceClient.UpdateProduct(command);
                command.ModelUpdates = modelUpdates;
            } while (keepFirst != null && !updateProductResponse.IsFailed);
        }

        // GetConflictingBarCode returns whether the error names conflicting barcodes and gives
        // them in the out array; each one is handled in turn against the same command.
        if (updateProductResponse.IsFailed && GetConflictingBarCode(updateProductResponse.Error, out string[] conflictingBarCodes))
        {
            foreach (var conflictingBarCode in conflictingBarCodes)
            {
                // After a successful merge the command is resent unchanged; otherwise only a
                // warning is added, and the trimmed retry below still runs if the update keeps
                // failing.
                if (HandleMergeOfConflictingProduct(modification, destination.Product.Id, conflictingBarCode, result))
                {
                    updateProductResponse = _apiResolver.ProductApiServiceClient.UpdateProduct(command);
                }
                else
                {
                    // Update with delicate modifications might be successful
                    result.Warnings.Add($"Cannot merge from other products {conflictingBarCode}");
                }

                if (updateProductResponse.IsFailed)
                {
                    // Second attempt : Remove possibly new barcodes possibly and remove possible change of EAN code that would conflict

                    bool anyLeft;

                    // anyLeft becomes true only when a matching add-barcode update was removed and
                    // updates remain. The second pass then finds nothing left to remove, so this
                    // loop makes at most two retries per conflicting barcode.
                    do
                    {
                        anyLeft = false;
                        foreach (var addBarCodeModelUpdate in command.ModelUpdates
                                                        .Where(mu => mu is AddProductBarCodeModelUpdate)
                                                        .Select(mu => mu as AddProductBarCodeModelUpdate)
                                                        .Where(addBarCodeModelUpdate => addBarCodeModelUpdate.Code == conflictingBarCode).ToList())
                        {
                            // Removal is in place on command.ModelUpdates; the ToList above keeps
                            // the iteration valid while the list shrinks, and a warning is added
                            // per removed update.
                            command.ModelUpdates.Remove(addBarCodeModelUpdate);
                            result.Warnings.Add($"Cannot remove barcode {addBarCodeModelUpdate.Code}");
                            anyLeft = command.ModelUpdates.Any();
                        }
                        // SingleOrDefault throws if the command holds more than one
                        // ChangeProductModelUpdate.
                        var changeProductModelUpdate = command.ModelUpdates
                                                        .Where(mu => mu is ChangeProductModelUpdate)
                                                        .Select(mu => mu as ChangeProductModelUpdate)
                                                        .SingleOrDefault();
                        if (changeProductModelUpdate != null)
                        {
                            {
                                // Only a GTIN equal to the conflicting barcode is cleared; because
                                // the update object itself is changed, every later send of this
                                // command carries the cleared value.
                                if (changeProductModelUpdate.GlobalTradeItemNumber?.Value == conflictingBarCode)
                                {
                                    // Remove conflicting GTIN
                                    changeProductModelUpdate.GlobalTradeItemNumber = null;
                                }
                            }
                        }
                        updateProductResponse = _apiResolver.ProductApiServiceClient.UpdateProduct(command);
                        if (updateProductResponse.IsFailed)
                        {
                            result.Warnings.Add($"Cannot set barcode or EAN {conflictingBarCode}.");
                            GetConflictingBarCode(updateProductResponse.Error, out _);
                        }
                    } while (updateProductResponse.IsFailed && anyLeft);
                }
            }
        }

        // True means the update still failed after all retries above.
        return updateProductResponse.IsFailed;
    }

    /// <summary>
    /// When Ean is marked modified, finds the destination barcode whose code equals the new EAN and
    /// removes it with a separate update command; a failure is only logged and is not added to any
    /// result.
    /// </summary>
    private void AddEanModelUpdateIfNeeded(ProductModifications modification, ExternalProduct source, ProductPageEntry destination)
    {
        if (modification.IsFieldModified(nameof(source.Ean)))
        {
            // A null BarCodes list yields null and skips the removal; SingleOrDefault throws if
            // two barcodes share the EAN code.
            var destinationConflictingDestinationBarCode = destination.Product.BarCodes?.SingleOrDefault(bc => bc.Code == source.Ean);
            if (destinationConflictingDestinationBarCode != null)
            {
                var removeBarCodeCommand = new UpdateProductCommand
                {
                    EntityId = destination.Product.Id,
                };
                removeBarCodeCommand.ModelUpdates.Add(new RemoveProductBarCodeModelUpdate{ BarCodeId = destinationConflictingDestinationBarCode.Id });
                var removeBarCodeResponse = _apiResolver.ProductApiServiceClient.UpdateProduct(removeBarCodeCommand);
                if (removeBarCodeResponse.IsFailed)
                {
                    Logger.Warn("Could not remove EAN code");
                }
            }
        }
    }


    /// <summary>
    /// When NewIdentifier is marked modified, removes the destination barcode whose code equals
    /// NewIdentifier in a separate update command, recording any failure in result.
    /// </summary>
    private void RemoveNewIdentifierBarCodeIfNeeded(ProductModifications modification, ExternalProduct source, ProductPageEntry destination, OperationResult result)
    {
        // The lookup runs before the modified check, so it is evaluated even when NewIdentifier is
        // unchanged, including the exception SingleOrDefault raises on duplicate codes.
        var destinationNewIdentifierCode = destination.Product.BarCodes?.SingleOrDefault(bc => bc.Code == source.NewIdentifier);
        if (modification.IsFieldModified(nameof(source.NewIdentifier)) && destinationNewIdentifierCode != null)
        {
            var removeBarCodeCommand = new UpdateProductCommand
            {
                EntityId = destination.Product.Id,
            };
            removeBarCodeCommand.ModelUpdates.Add(new RemoveProductBarCodeModelUpdate { BarCodeId = destinationNewIdentifierCode.Id });
            var removeBarCodeResponse = _apiResolver.ProductApiServiceClient.UpdateProduct(removeBarCodeCommand);
            if (removeBarCodeResponse.IsFailed)
            {
                result.Add(removeBarCodeResponse.Error);
            }
        }
    }

    /// <summary>
    /// When NewIdentifier is marked modified, adds the current Identifier as a barcode on productId
    /// in a separate update command, so the old identifier is kept as a barcode; errors go into
    /// result.
    /// </summary>
    private void AddOldIdentifierBarCodeIfNeeded(ProductModifications modification, ExternalProduct source, int productId, OperationResult result)
    {
        if (modification.IsFieldModified(nameof(source.NewIdentifier)))
        {
            var addBarCodeCommand = new UpdateProductCommand
            {
                EntityId = productId,
            };
            // The code added is source.Identifier, not NewIdentifier; together with
            // RemoveNewIdentifierBarCodeIfNeeded, the new identifier leaves the barcode list and
            // the old one joins it.
            addBarCodeCommand.ModelUpdates.Add(new AddProductBarCodeModelUpdate { Code = source.Identifier });
            var addBarCodeResponse = _apiResolver.ProductApiServiceClient.UpdateProduct(addBarCodeCommand);
            if (addBarCodeResponse.IsFailed)
            {
                result.Add(addBarCodeResponse.Error);
            }
        }
    }
}
