/*
 * Writes one external product row onto an existing inventory product and its variants, and runs
 * the stock steps at the start and end of a sync. PersistUpdated is the per-row entry point. It
 * first tries a merge, a delete or a deactivate and stops there if one of them handles the row.
 * Otherwise it sends a variant update and then one product update built from the row's
 * modifications. StartSync may clear the stock draft before any row is processed. CompleteSync
 * books the stock and can then reset products not counted within a number of days, wait for that
 * background job, and book again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.Core.Contract.WorkQueues;
using ExhaustiveMatching;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
	public partial class ProductsImport :
		BaseEntityImportV2<
			ExternalProduct,
			DestinationProductExtendend,
			ProductModifications,
			ProductImportOptions
		>
	{
		/// <summary>
		/// For each price named in the discount-code pricing targets, a missing source value is
		/// filled from the destination, so a blank column keeps the current price instead of
		/// clearing it.
		/// </summary>
		void KeepCostPricesWhenNotCalculated(ExternalProduct source, ProductPageEntry destination)
		{
			// Matching is by exact name: only the strings "CostPrice" and "SupplierCostPrice" are
			// checked.
			var targets = _discountCodePricing.CostPriceTargets;

			if (targets.Contains("CostPrice"))
			{
				if (!source.CostPrice.HasValue)
				{
					source.CostPrice = destination.OverridableProperties?.Value?.CostPrice;
				}
			}
			if (targets.Contains("SupplierCostPrice"))
			{
				// The supplier actor id comes from the cache lookup of the row's supplier
				// identifier and selects which supplier entry's cost price is copied.
				var supplierActorId = GetSupplierIdFromCache(source.SupplierIdentifier);
				if (!source.SupplierCostPrice.HasValue)
				{
					// If the destination has no supplier list, or no entry matches the actor id,
					// the value stays null.
					source.SupplierCostPrice = destination.Suppliers?.Value?.FirstOrDefault(it => it.SupplierActorId == supplierActorId)?.CostPrice;
				}
			}
		}

		/// <summary>
		/// Returns null both for a null identifier and for one missing from the loaded category
		/// dictionary, so callers cannot tell the two cases apart.
		/// </summary>
		ProductCategory GetCategory(string categoryIdentifier)
		{
			if (categoryIdentifier == null)
			{
				return null;
			}

			if (!_productCategories.TryGetValue(categoryIdentifier, out var productCategory))
			{
				return null;
			}

			return productCategory;
		}

		/// <summary>
		/// Creates the row's variant on the product or updates the matching one, and collects
		/// failures in operationResult instead of throwing. When creation clashes with barcodes on
		/// other products and merging is allowed, it tries to clear those barcodes and then retries
		/// the creation.
		/// </summary>
		void AddOrUpdateVariantsIfNeeded(
			ExternalProduct externalProduct,
			int productId,
			ProductModifications modifications,
			IList<ProductVariant> productVariants,
			OperationResult operationResult
		)
		{
			// The variant is left alone when the import options do not allow variant changes, or
			// when the row has neither a variant identifier nor a variant barcode.
			if (!_importOptions.AllowChangeVariant) return;
			if (string.IsNullOrEmpty(externalProduct.VariantIdentifier ?? externalProduct.VariantIdentifierOrBarCode))
				return;
			var modelUpdates = new List<IModelUpdateContract<ProductVariantUpdateModel>>()
			{
				new ChangeProductVariantModelUpdate()
				{
					// The row's variant cost price is sent as both the default and the current
					// cost price, and the display name is always set, even when it is null.
					DefaultCostPrice = Optional.New(externalProduct.VariantCostPrice),
					CostPrice = Optional.New(externalProduct.VariantCostPrice),
					DisplayName = Optional.New(externalProduct.VariantDisplayName)
				}
			};
			// A destination variant matches on its identifier or on any of its barcode codes. The
			// first match in list order wins.
			var destinationVariant = productVariants.FirstOrDefault(
				destVariant => destVariant.Identifier == externalProduct.VariantIdentifier ||
							   destVariant.BarCodes.ToList(bc => bc.Code)
								   .Contains(externalProduct.VariantIdentifierOrBarCode)
			);

			// Attribute updates are added before the create/update branch, so they go along in
			// either command.
			AddVariantAttributesModelUpdates(modifications, modelUpdates, destinationVariant);

			// No matching variant, or a match without an id, leads to creation. Otherwise the
			// existing variant is updated.
			if (destinationVariant?.Id == null)
			{
				var createVariantCommand = new CreateProductVariantCommand()
				{
					Product = new ProductReference() { Id = productId },
					Identifier = Optional.New(externalProduct.VariantIdentifier ?? externalProduct.VariantIdentifierOrBarCode),
					DisplayName = externalProduct.VariantDisplayName,
					ModelUpdates = modelUpdates
				};
				var result = _apiResolver.ProductVariantApiServiceClient.CreateProductVariant(createVariantCommand);

				// On success nothing is recorded and the method ends.
				if (!result.IsFailed)
				{
					return;
				}

				// Only barcode-conflict failures go into the merge path. Any other failure is
				// recorded as is.
				if (GetConflictingBarCode(result.Error, out var conflictingBarCodes))
				{
					// Without the merge option, the conflict is reported by the check after this
					// block.
					if (_importOptions.AllowToMergeProducts == true)
					{
						var productPageResponse = GetProductWithBarCodesPageResponse(conflictingBarCodes);
						var productPageResult = productPageResponse.UnwrapValue();

						foreach (var conflictingBarCode in conflictingBarCodes)
						{
							// SingleOrDefault throws if more than one returned product carries the
							// same conflicting barcode.
							var conflictingProduct = productPageResult.Entries.SingleOrDefault(ent => ent.Product.BarCodes.ToList(bc => bc.Code).Contains(conflictingBarCode));
							if (conflictingProduct != null)
							{
								var deleteProductResponse = _apiResolver.ProductApiServiceClient.DeleteProduct(
									new DeleteProductCommand()
									{
										ProductId = conflictingProduct.Product.Id
									}
								);
								// The delete counts as failed both when the call itself fails and
								// when it returns a result that is not a success. In that case the
								// barcode is removed from the conflicting product instead.
								if (deleteProductResponse.IsFailed || !deleteProductResponse.ErrorOrValue.Value.IsSuccess)
								{
									var barcode = conflictingProduct.Product.BarCodes.SingleOrDefault(bc => bc.Code == conflictingBarCode);
									// Stays true, and so reports an error, unless the barcode was
									// found on the product and its removal succeeded.
									var changeList = true;
									if (barcode != null)
									{

										var modelUpdates1 = new List<IModelUpdateContract<ProductUpdateModel>>()
										{
											new RemoveProductBarCodeModelUpdate()
											{
												BarCodeId = barcode.Id
											}
										};
										var updateResponse = _apiResolver.ProductApiServiceClient.UpdateProduct(
											new UpdateProductCommand
											{
												EntityId = conflictingProduct.Product.Id,
												ModelUpdates = modelUpdates1
											});
										// Only a successful barcode removal clears the error flag.
										if (!updateResponse.IsFailed)
										{
											changeList = false;
										}
									}


									// The message lists all conflicting barcodes, not only the one
									// being handled.
									if (changeList)
									{
										operationResult.Add(
											new Error(
												ErrorCode.NotExists,
												"Cannot delete conflicting product. Barcode " + string.Join(",", conflictingBarCodes) + " ",
												""
											)
										);						
									}
								}
							}

							// Creation is retried after each conflicting barcode, so result holds
							// the outcome of the last attempt.
							result = _apiResolver.ProductVariantApiServiceClient.CreateProductVariant(createVariantCommand);
						}
					}
					// Reached with the original failed result when merging is off, or with the
					// last retry's result when merging is on.
					if (result.IsFailed)
					{
						operationResult.Add(
							new Error(
								ErrorCode.NotExists,
								$"Cannot add variant since barcode exists on other product. Product {externalProduct.Identifier} conflicts with barcodes {string.Join(",", conflictingBarCodes)} ",
								""
							)
						);	
					}
					
				}
				else
				{
					// Non-conflict failures are passed through with the API's own error.
					operationResult.Add(result.ErrorOrValue.Error);
					return;
				}
			}
			else
			{
				// destinationVariant.Id is known to be non-null here, so the fallback to 0 is not
				// used.
				var updateVariantCommand = new UpdateProductVariantCommand()
				{
					EntityId = destinationVariant?.Id ?? 0,
					ModelUpdates = modelUpdates
				};

				var result = _apiResolver.ProductVariantApiServiceClient.UpdateProductVariant(updateVariantCommand);

				if (result.IsFailed)
				{
					operationResult.Add(result.ErrorOrValue.Error);
				}
			}
		}

		/// <summary>
		/// Adds one attribute-value update per modified variant attribute. The attribute id is read
		/// from the destination variant's value for the attribute's system name.
		/// </summary>
		void AddVariantAttributesModelUpdates(ProductModifications modifications,
			List<IModelUpdateContract<ProductVariantUpdateModel>> modelUpdates, ProductVariant? destinationVariant)
		{
			foreach (var modifiedVariantAttribute in modifications.ModifiedVariantAttributes)
			{
				// destinationVariant may be null here when no variant matched.
				var destinationVariantAttribute = GetVariantAttributeValue(destinationVariant, modifiedVariantAttribute.ProductAttribute.SystemName);

				var productAttributeValueModelUpdate = new Inventory.Web.ServiceClients.SetProductVariantAttributeValueModelUpdate()
				{
					ProductAttributeId = destinationVariantAttribute.ProductAttributeId,
				};
				
				InitSetUpdateProductAttributeValueModelUpdate(productAttributeValueModelUpdate, destinationVariantAttribute.ProductAttribute, modifiedVariantAttribute);

				modelUpdates.Add(productAttributeValueModelUpdate);
			}
		}


		/// <summary>
		/// After the base start, and unless the run only compares, the stock draft is optionally
		/// emptied so this import starts from a clean draft.
		/// </summary>
		protected override void StartSync()
		{
			base.StartSync();

			if (this.Model.OnlyCompare)
			{
				return;
			}

			// The clear result goes through EnsureSuccess before any row is processed.
			if (_importOptions.ClearDraftBeforeProcessing)
			{
				_apiResolver.StockDraftClient.ClearStockDraft(new ClearStockDraftCommand() { StockDraftId = StockDraft.Id }).EnsureSuccess();	
			}
		}

		/// <summary>
		/// Compare-only runs return an empty result and change no stock. Otherwise booking comes
		/// first and the optional reset follows.
		/// </summary>
		protected override OperationResult CompleteSync()
		{
			var result = new OperationResult();

			if (Model.OnlyCompare)
			{
				return result;
			}
			
			BookStock(result);

			// A null value disables the reset. For example, 30 resets products not counted in the
			// last 30 days.
			if (_importOptions.ResetStockCountForNotCountedSinceXDays.HasValue)
			{
				ResetNotCountedSince(_importOptions.ResetStockCountForNotCountedSinceXDays.Value, result);	
			}

			return result;
		}

		/// <summary>
		/// Starts a background reset of not-counted products for this unit's draft, waits for it,
		/// and books the draft again only if the reset completed.
		/// </summary>
		private void ResetNotCountedSince(int days, OperationResult result)
		{
			// With days = 30, the cutoff is today minus 30 days. It is used both as the first
			// settlement date and as the reset date.
			var firstSettlementDate = DateTime.Today.AddDays(days * -1);
			var resetNotCountedCommand = new ResetNotCountedProductsCommand()
			{
				StockDraftId = StockDraft.Id,
				FirstSettlementDate = firstSettlementDate,
				ResetOnDate = firstSettlementDate,
				Filter = new ResetNotCountedProductsFilter()
				{
					OrganizationalUnitIds = Optional.ToOptionalIfAny(new[] { OrganizationalUnitId })
				}
			};

			var resetNotCountedResult = _apiResolver.StockDraftEntryClient
				.ResetNotCountedProducts(resetNotCountedCommand)
				.UnwrapValue();

			// A concurrent run throws instead of being added to result. Success always carries a
			// requisition id.
			var requisitionId = resetNotCountedResult.ResultKind switch
			{
				ResetNotCountedResultKind.Success => resetNotCountedResult.RequisitionId!.Value,
				ResetNotCountedResultKind.AlreadyRunning => throw new InvalidOperationException("Another operation is already running"),
				_ => throw ExhaustiveMatch.Failed(resetNotCountedResult.ResultKind)
			};

			// On failure or timeout the error is already in result and no second booking happens.
			if (!WaitForResetNotCounted(requisitionId, result))
			{
				return;
			}

			// A second booking stores the counts written by the reset.
			BookStock(result);
		}

		/// <summary>
		/// Polls the requisition until it completes, fails or the deadline passes. It returns true
		/// only on completion and records an error for the other two outcomes.
		/// </summary>
		bool WaitForResetNotCounted(int requisitionId, OperationResult result)
		{
			// Five minutes with a two-second sleep allows roughly 150 polls.
			var timeout = TimeSpan.FromMinutes(5);
			var pollInterval = TimeSpan.FromSeconds(2);
			var deadline = _timeService.GetNow() + timeout;

			// The clock comes from the time service, so tests can control the deadline.
			while (_timeService.GetNow() < deadline)
			{
				var requisition = _apiResolver.StockDraftEntryClient
					.GetResetNotCountedRequisition(new GetResetNotCountedRequisitionRequest { RequisitionId = requisitionId })
					.UnwrapGetResultValue();

				switch (requisition.State)
				{
					case BackgroundWorkerRequisitionState.Completed:
						return true;

					case BackgroundWorkerRequisitionState.Failed:
						result.Add(new Error(ErrorCode.InternalError, "Reset of not counted products failed", requisition.Error));
						return false;

					case BackgroundWorkerRequisitionState.Running:
						// Sleeping blocks the calling thread between polls.
						Thread.Sleep(pollInterval);
						break;

					default:
						throw ExhaustiveMatch.Failed(requisition.State);
				}
			}

			result.Add(new Error(ErrorCode.InternalError, $"Reset of not counted products did not complete within {timeout}", ""));
			return false;
		}

		/// <summary>
		/// Each step adds to the returned result instead of throwing. A successful merge, delete or
		/// deactivate ends processing for the row.
		/// </summary>
		protected override OperationResult PersistUpdated(ProductModifications modification, ExternalProduct source, DestinationProductExtendend destinationProductOrVariant)
		{
			var result = new OperationResult();
			var productPageEntry = destinationProductOrVariant.ProductPageEntry;
			var destinationProduct = productPageEntry.Product;
			// A failed or skipped merge returns false, so the row still goes through the steps
			// below.
			if (HandleMergeIfNeeded(modification, source, destinationProductOrVariant, result))
			{
				return result;
			}

			if (HandleDeleteIfNeeded(modification, productPageEntry, result))
			{
				return result;
			}

			if (HandleDeactivateIfNeeded(modification, productPageEntry, result))
			{
				return result;
			}

			// In delete or deactivate mode, rows that were not deleted or deactivated get no field
			// updates.
			if (_importOptions.IsDelete || _importOptions.IsDeactivate)
			{
				return result;
			}

			// Category mapping and image deletion happen right away, before the product update
			// command is sent.
			MapProductToWebShopCategoryIfNeeded(modification, productPageEntry, result);

			RemoveImagesIfNeeded(modification, result);

			// updateCmd.ModelUpdates is filled in place through modelUpdates by the helpers below.
			var updateCmd = new UpdateProductCommand()
			{
				EntityId = destinationProduct.Id
			};

			var modelUpdates = updateCmd.ModelUpdates;

			// Variant commands are built only when some variant field or attribute changed. An
			// image field change alone is enough to send a variant update.
			if (modification.IsFieldModified(nameof(source.VariantDisplayName))
				|| modification.IsFieldModified(nameof(source.VariantSalesPrice))
				|| modification.IsFieldModified(nameof(source.VariantCostPrice))
				|| modification.IsFieldModified(ProductImportSupportedColumns.DefaultVariantCostPrice)
				|| modification.IsFieldModified(ProductImportSupportedColumns.VariantBarCode)
				|| modification.IsFieldModified(nameof(source.VariantPrimaryImageUrl))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl1))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl2))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl3))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl4))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl5))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl6))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl7))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl8))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl9))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl10))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl11))
				|| modification.IsFieldModified(nameof(source.VariantImageUrl12))
				|| modification.ModifiedVariantAttributes.Any()
			)
			{
				var variantModelUpdates = new List<IModelUpdateContract<ProductVariantUpdateModel>>()
					{
						new ChangeProductVariantModelUpdate()
						{
							// Unchanged fields are left unset, so the variant keeps its current
							// values; a value sent as null would clear them.
							DisplayName = modification.IsFieldModified(nameof(source.VariantDisplayName))
								? Optional.New(source.VariantDisplayName)
								: null,
							CostPrice = modification.IsFieldModified(nameof(source.VariantCostPrice))
								? Optional.New(source.VariantCostPrice)
								: null,
							DefaultCostPrice = modification.IsFieldModified(ProductImportSupportedColumns.DefaultVariantCostPrice)
								? Optional.New(source.VariantCostPrice)
								: null,
							OverrideProductSalesPrice = modification.IsFieldModified(nameof(source.VariantSalesPrice))
								? Optional.New(true)
								: null
						}
					};

				// The current sales price is looked up per variant. If the entry is missing, or
				// its code is not Success, currentSalesPriceNotFound is true.
				var variantId = destinationProductOrVariant.ProductVariant?.Id;
				var currentvariantSalesPrice = destinationProductOrVariant.ProductPageEntry.VariantsCurrentSalesPrices?.Value
					?.SingleOrDefault(pkcs => pkcs.VariantId == variantId)?.CurrentSalesPriceResult;

				var currentSalesPriceNotFound = currentvariantSalesPrice is not { Code: GetCurrentProductSalesPriceResultCode.Success };

				var destinationVariant = destinationProductOrVariant.ProductVariant;

				// The new price is composed for this organizational unit. A null source price
				// becomes its default value.
				if (modification.IsFieldModified(nameof(source.VariantSalesPrice)))
				{
					var salesPriceChangeSet = ComposeSalesPriceChangeSet(OrganizationalUnitId,
						source.VariantSalesPrice.GetValueOrDefault(), currentSalesPriceNotFound);

					variantModelUpdates.Add(
						new ChangeProductVariantSalesPricesUpdate() { ChangeSet = salesPriceChangeSet });
				}


				// New barcodes are only added to a variant that exists.
				if (modification.IsFieldModified(ProductImportSupportedColumns.VariantBarCode) && destinationVariant != null)
				{
					variantModelUpdates.AddRange(
					modification.VariantBarCodesToBeAdded.Select(
						variantBarCodeToBeAdded => new AddProductVariantBarCodeModelUpdate()
						{
							Code = variantBarCodeToBeAdded
						}
					)
				);	
				}

				AddVariantAttributesModelUpdates(modification, variantModelUpdates, destinationVariant);

				// Without a destination variant the collected variant updates are not sent.
				if (destinationProductOrVariant.ProductVariant != null)
				{
					AddVariantImageModificationModelUpdatesIfNeeded(modification, source, result, variantModelUpdates);

					var variantResponse = _apiResolver.ProductVariantApiServiceClient.UpdateProductVariant(
						new UpdateProductVariantCommand()
						{
							EntityId = destinationProductOrVariant.ProductVariant.Id,
							ModelUpdates = variantModelUpdates
						}
					);
					if (variantResponse.IsFailed)
					{
						result.Add(variantResponse.ErrorOrValue.Error);
					}
				}
			}

			// These helpers add product-level updates to modelUpdates. AddEanModelUpdateIfNeeded
			// is not given the list.
			AddImageModificationModelUpdatesIfNeeded(modification, source, result, modelUpdates);

			AddEanModelUpdateIfNeeded(modification, source, productPageEntry);

			AddModelUpdates(source, modelUpdates, modification, productPageEntry, result);

			RemoveNewIdentifierBarCodeIfNeeded(modification, source, productPageEntry, result);

			// When there are no model updates, no call is made and updateResult keeps its default.
			var updateResult = modelUpdates.Any()
				? _apiResolver.ProductApiServiceClient.UpdateProduct(updateCmd)
				: default;

			// HandleUpdateFailure runs only after a failed update and may replace updateResult by
			// reference. When it returns true, that result's error is recorded and
			// AfterCreateOrUpdate is skipped.
			var retryUpdate = modelUpdates.Any() && updateResult is { IsFailed: true } &&
							  HandleUpdateFailure(modification, productPageEntry, modelUpdates, updateCmd, result,
								  ref updateResult);

			if (retryUpdate)
			{
				result.Add(updateResult!.ErrorOrValue.Error);
				return result;
			}

			AfterCreateOrUpdate(modification, source, destinationProduct.Id, result);

			return result;
		}

		/// <summary>
		/// Returns true only when the merge call succeeds with a Success code. Every other path
		/// lets the normal update go on.
		/// </summary>
		bool HandleMergeIfNeeded(ProductModifications modification, ExternalProduct source, DestinationProductExtendend destinationProductOrVariant, OperationResult result)
		{
			if (string.IsNullOrWhiteSpace(source.MergeToIdentifier))
			{
				return false;
			}

			if (!modification.IsFieldModified(nameof(source.MergeToIdentifier)))
			{
				return false;
			}
			
			// Rows whose merge target was not loaded into the lookup are skipped silently.
			if (!_mergeToIdentifierProducts.TryGetValue(source.MergeToIdentifier, out var productToBeMergedInto))
			{
				return false;
			}

			var fromId = destinationProductOrVariant.ProductPageEntry.Product.Id;
			var toId = productToBeMergedInto.Id;

			// Merging a product into itself only adds a warning.
			if (fromId == toId)
			{
				result.Warnings.Add(
					$"Cannot merge from and to same product from: {destinationProductOrVariant.ProductPageEntry.Product.Identifier} to {productToBeMergedInto.Identifier} ");
				return false;
			}

			var response = _apiResolver.ProductApiServiceClient.MergeProduct(
				new MergeProductCommand()
				{
					FromId = fromId,
					ToId = toId
				}
			);

			// A call that succeeds with a code other than Success adds only the modification
			// error, with no API error.
			if (!response.IsFailed && response.UnwrapValue().ResultCode == MergeProductResultCode.Success) return true;

			if (response.IsFailed)
			{
				result.Add(response.Error);
			}

			modification.AddError(Resource.ErrCouldNotMergeProduct);

			return false;
		}

		/// <summary>
		/// Deletes the media items marked for removal. A warning is added when a deletion reports
		/// failure.
		/// </summary>
		void RemoveImagesIfNeeded(ProductModifications modification, OperationResult result)
		{
			if (modification.ImagesToBeRemoved.Select(mediaItemToBeRemoved =>
				{
					var deleteMediaItemCommand = new DeleteMediaItemCommand
					{
						EntityId = mediaItemToBeRemoved
					};
					return _apiResolver.MediaItemApiServiceClient.DeleteMediaItem(
						deleteMediaItemCommand);
				})
				.Where(removeMediaItem => removeMediaItem.IsFailed).Any())
			{
				result.Warnings.Add("Could not remove existing media item");
			}
		}
	}
}
