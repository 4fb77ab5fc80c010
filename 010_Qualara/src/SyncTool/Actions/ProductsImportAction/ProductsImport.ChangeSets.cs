/*
 * Builds the requests a product import sends to the inventory API: sales-price change sets for an
 * organizational unit, attribute value updates, the partial product update, and the deletion of
 * product suppliers. Most product fields are wrapped in Optional only when the row's
 * ProductModifications marks that column as modified, and are otherwise left null. Both price
 * builders take their price types from GetSalesPriceTypes and the import options, and both throw
 * when that call returns null. Resolving a phased-out replacement product and deleting suppliers
 * do not throw on failure; they record an error or a warning in the OperationResult instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Units;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public partial class ProductsImport : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
    {
        /// <summary>
        /// Sets one amount on every price type that GetSalesPriceTypes(false) returns, for unit
        /// ouId. Interval-kind types get IsApplicable from MakeIntervalPricesApplicable, which
        /// counts as false when unset; other kinds leave IsApplicable null. Example: amount 100
        /// with an ordinal "Default" type and an interval type gives two models of 100, and the
        /// interval one is not applicable by default. When needSetCurrentPriceType is true,
        /// "Default" also becomes the current price type.
        /// </summary>
        private SalesPriceChangeSet ComposeSalesPriceChangeSet(int ouId, decimal amount, bool needSetCurrentPriceType)
        {
            var priceTypes = GetSalesPriceTypes(false);
            if (priceTypes == null)
            {
                // The message carries the raw PriceTypes option text so the configured value can
                // be found in the log.
                throw new Exception($"Cannot find price type {this._importOptions.PriceTypes}");
            }

            var setSalePriceModels = priceTypes.Select(salesPriceType => new SetSalePriceModel()
            {
                Amount = amount,
                SalesPriceTypeId = salesPriceType.Id,
                IsApplicable = salesPriceType.Kind == SalesPriceTypeKind.Interval ? Optional.New(_importOptions.MakeIntervalPricesApplicable.GetValueOrDefault()) : (Optional<bool>?)null
            }).ToList();

            SalesPriceChangeSet changeSet = new SalesPriceChangeSet()
            {
                SetSalesPriceModels = Optional.New<IList<SetSalePriceModel>>(setSalePriceModels),
                OrganizationalUnitId = Optional.New(ouId),
            };

            if (needSetCurrentPriceType)
            {
                // SystemName "Default" is matched ignoring case and wins; otherwise the first
                // Ordinal type is used. If neither exists, CurrentSalesPriceTypeId stays unset and
                // the change set still goes out.
                var defaultPriceType = priceTypes.FirstOrDefault(it => string.Equals(it.SystemName, "Default", StringComparison.InvariantCultureIgnoreCase)) ??
                                       priceTypes.FirstOrDefault(it => it.Kind == SalesPriceTypeKind.Ordinal);
                if (defaultPriceType != null)
                {
                    changeSet.CurrentSalesPriceTypeId = Optional.New(defaultPriceType.Id);
                }
            }

            return changeSet;
        }


        /// <summary>
        /// Returns false when none of SalesPrice, CurrentPriceType or CurrentOrdinalPriceType is
        /// modified; changeSet is still assigned then, holding only the unit id. Otherwise it
        /// returns true with a change set that may hold price models, a current price type, both,
        /// or neither.
        /// </summary>
        private bool TryComposeSalesPriceChangeSet(ExternalProduct source, ProductModifications modifications, int ouId, bool forceSetCurrentPriceType,
            out SalesPriceChangeSet? changeSet)
        {
            changeSet = new SalesPriceChangeSet()
            {
                OrganizationalUnitId = Optional.New(ouId)
            };
            // These three flags decide every later step; the price-type lookup only runs once at
            // least one of them is set.
            var isSalesPriceModified = modifications.IsFieldModified(nameof(ExternalProduct.SalesPrice));
            var isCurrentPriceTypeModified = modifications.IsFieldModified(nameof(ExternalProduct.CurrentPriceType));
            var isCurrentOrdinalPriceTypeModified = modifications.IsFieldModified(nameof(ExternalProduct.CurrentOrdinalPriceType));
            if (!isSalesPriceModified && !isCurrentPriceTypeModified && !isCurrentOrdinalPriceTypeModified)
            {
                return false;
            }

            // forceSetCurrentPriceType is passed on here, so the list can differ from the one
            // ComposeSalesPriceChangeSet asks for with false.
            var priceTypes = GetSalesPriceTypes(forceSetCurrentPriceType);
            if (priceTypes == null)
            {
                throw new Exception($"Cannot find price type {this._importOptions.PriceTypes}");
            }

            // A null SalesPrice becomes 0, and that 0 is the amount each model built below
            // carries.
            var newSalesPriceAmount = source.SalesPrice.GetValueOrDefault();
            var setSalesPriceModels = new List<SetSalePriceModel>();


            int? currentPriceTypeId = default;
            // Models for every price type are written when the price or the ordinal current type
            // changed. A change to CurrentPriceType alone adds none here.
            if (isSalesPriceModified || isCurrentOrdinalPriceTypeModified)
            {
                setSalesPriceModels.AddRange(priceTypes.Select(it => new SetSalePriceModel()
                {
                    Amount = newSalesPriceAmount,
                    SalesPriceTypeId = it.Id,
                    IsApplicable = it.Kind == SalesPriceTypeKind.Interval ? Optional.New(_importOptions.MakeIntervalPricesApplicable.GetValueOrDefault()) : (Optional<bool>?)null
                }));
            }

            if (isCurrentOrdinalPriceTypeModified)
            {
                // Matches both SystemName and Ordinal kind. SingleOrDefault throws if two ordinal
                // types share the name.
                var currentPriceType = priceTypes.SingleOrDefault(it => it.SystemName == source.CurrentOrdinalPriceType && it.Kind == SalesPriceTypeKind.Ordinal);
                // Only for a new product whose ordinal type is not among the selected price types
                // is the id looked up by name in _availablePriceTypes, without a kind filter. For
                // an existing product the id then stays null.
                if (currentPriceType == null && !string.IsNullOrEmpty(source.CurrentOrdinalPriceType) && modifications.IsNew)
                {
                    currentPriceTypeId = _availablePriceTypes.SingleOrDefault(pt => pt.SystemName == source.CurrentOrdinalPriceType)?.Id;
                }
                else if (currentPriceType != null)
                {
                    currentPriceTypeId = currentPriceType.Id;
                }
            }

            // The forced default applies only when no ordinal type was resolved, so an explicit
            // CurrentOrdinalPriceType wins.
            if (!currentPriceTypeId.HasValue && forceSetCurrentPriceType)
            {
                currentPriceTypeId = (priceTypes.FirstOrDefault(it => string.Equals(it.SystemName, "Default", StringComparison.InvariantCultureIgnoreCase)) ??
                                     priceTypes.FirstOrDefault(it => it.Kind == SalesPriceTypeKind.Ordinal))?.Id;
            }

            // CurrentPriceType acts only on interval types: it makes sure a model exists for that
            // type and marks it not applicable. A name that matches a non-interval type, or no
            // type at all, changes nothing.
            if (isCurrentPriceTypeModified)
            {
                if (priceTypes.SingleOrDefault(it => it.SystemName == source.CurrentPriceType) is { } currentPriceType
                    && currentPriceType.Kind == SalesPriceTypeKind.Interval)
                {
                    // Reuses the model already added for this type when prices were written, so
                    // the type is not listed twice.
                    var currentPriceTypeSetSalesPriceModel = setSalesPriceModels.FirstOrDefault(it => it.SalesPriceTypeId == currentPriceType.Id);
                    if (currentPriceTypeSetSalesPriceModel == null)
                    {
                        // A model created here carries newSalesPriceAmount, which is 0 when
                        // SalesPrice was null.
                        currentPriceTypeSetSalesPriceModel = new SetSalePriceModel()
                        {
                            SalesPriceTypeId = currentPriceType.Id,
                            Amount = newSalesPriceAmount
                        };
                        setSalesPriceModels.Add(currentPriceTypeSetSalesPriceModel);
                    }


                    // This replaces any IsApplicable taken from MakeIntervalPricesApplicable.
                    currentPriceTypeSetSalesPriceModel.IsApplicable = Optional.New(false);
                }
            }

            if (currentPriceTypeId.HasValue)
            {
                changeSet.CurrentSalesPriceTypeId = Optional.New(currentPriceTypeId.Value);
            }

            // SetSalesPriceModels stays unset rather than empty when nothing was built, for
            // example when only CurrentPriceType changed and it names an ordinal type.
            if (setSalesPriceModels.Any())
            {
                changeSet.SetSalesPriceModels = Optional.New(setSalesPriceModels.ToIList());
            }

            return true;
        }

        /// <summary>
        /// Appends one update for the attribute, filling every typed slot. The string and memo
        /// slots are always wrapped, holding null when the value is null or empty. The date slot is
        /// null when the value is null or DateTimeOffset.MinValue, and the decimal, bool, int and
        /// entity-id slots are null when their value is absent.
        /// </summary>
        private void UpdateAttribute(ICollection<SetProductAttributeValueModelUpdate> attributeUpdates, ProductAttributeValue attributeValue)
        {
            attributeUpdates.Add(new SetProductAttributeValueModelUpdate
            {
                ProductAttributeId = attributeValue.ProductAttribute.Id,
                DateValue = attributeValue.DateValue != null && attributeValue.DateValue != DateTimeOffset.MinValue ? Optional.New(attributeValue.DateValue.Value) : null,
                StringValue = Optional.New(!string.IsNullOrEmpty(attributeValue.StringValue) ? attributeValue.StringValue : null),
                DecimalValue = attributeValue.DecimalValue == null ? null : Optional.New(attributeValue.DecimalValue.GetValueOrDefault()),
                BoolValue = attributeValue.BoolValue == null ? null : Optional.New(attributeValue.BoolValue.GetValueOrDefault()),
                MemoValue = Optional.New(!string.IsNullOrEmpty(attributeValue.MemoValue) ? attributeValue.MemoValue : null),
                IntValue = attributeValue.IntValue == null ? null : Optional.New(attributeValue.IntValue.Value),
                EntityIdValue = attributeValue.EntityIdValue == null ? null : Optional.New(attributeValue.EntityIdValue.GetValueOrDefault()),
            });
        }

        /// <summary>
        /// Resolves the category through GetCategory and parses ProductKind with Enum.TryParse; an
        /// unresolved category or an unparsable kind leaves that field unset, even when its column
        /// is modified. Modification flags then decide which fields are wrapped.
        /// </summary>
        private ChangeProductModelUpdate GetChangeProductModelUpdate(ExternalProduct source, ProductModifications modification, OperationResult result)
        {
            var category = GetCategory(source.CategoryIdentifier);
            int? categoryId = null;
            if (category != null)
            {
                categoryId = category.Id;
            }

            ProductKind? productKind = null;
            if (Enum.TryParse(source.ProductKind, out ProductKind parseProductKind))
            {
                productKind = parseProductKind;
            }

            // The less-than test is already false for null. A negative cost, for example -5, adds
            // a warning and sets source.CostPrice to 0 in place, so this and any later reader of
            // source see 0.
            if (source.CostPrice < 0 && source.CostPrice != null)
            {
                modification.AddWarning(string.Format(Resource.WarnCostPriceNegative, source.CostPrice));
                source.CostPrice = 0m;
            }

            // Runs before the PhasedOutReplaceNumber flag is checked, so a non-empty number is
            // looked up, and may record an error, even when that column is unmodified.
            var productInfo = GetProductInfo(source, result);

            // IsEnabled is sent whenever the source has a value, and OrganizationalUnitId is
            // always sent. CostPrice and DefaultCostPrice exclude each other: when the
            // DefaultCostPrice column is modified, source.CostPrice goes into DefaultCostPrice and
            // CostPrice stays null. A modified dimension or weight with no value is sent as 0
            // millimetres or 0 grams.
            return new ChangeProductModelUpdate()
            {
                Identifier = modification.IsFieldModified(nameof(ExternalProduct.NewIdentifier)) && !string.IsNullOrEmpty(source.NewIdentifier) ? Optional.New(source.NewIdentifier) : (Optional<string>?)null,
                Weight = modification.IsFieldModified(nameof(ExternalProduct.WeightInGrams))
                    ? Optional.New(Weight.Gram(source.WeightInGrams ?? 0))
                    : (Optional<Weight>?)null,
                Width = modification.IsFieldModified(nameof(ExternalProduct.Width)) ? Optional.New(Length.Millimeters(source.Width ?? 0)) : (Optional<Length>?)null,
                Length = modification.IsFieldModified(nameof(ExternalProduct.Length)) ? Optional.New(Length.Millimeters(source.Length ?? 0)) : (Optional<Length>?)null,
                Height = modification.IsFieldModified(nameof(ExternalProduct.Height)) ? Optional.New(Length.Millimeters(source.Height ?? 0)) : (Optional<Length>?)null,
                TemplateId = modification.ChangedTemplateId.HasValue ? Optional.New(modification.ChangedTemplateId) : (Optional<int?>?)null,
                VariantTemplateId = modification.ChangedVariantTemplateId.HasValue ? Optional.New(modification.ChangedVariantTemplateId) : (Optional<int?>?)null,
                OverrideSupportProductVariantsMode = modification.ChangedVariantTemplateId.HasValue ? Optional.New(OverrideMode.Yes) : (Optional<OverrideMode>?)null,
                InstanceTemplateId = modification.ChangedInstanceTemplateId.HasValue ? Optional.New(modification.ChangedInstanceTemplateId) : (Optional<int?>?)null,
                CostPrice = modification.IsFieldModified(nameof(ExternalProduct.CostPrice)) && !modification.IsFieldModified(ProductImportSupportedColumns.DefaultCostPrice)
                    ? Optional.New(source.CostPrice) : (Optional<decimal?>?)null,
                DefaultCostPrice = modification.IsFieldModified(ProductImportSupportedColumns.DefaultCostPrice) ? Optional.New(source.CostPrice) : (Optional<decimal?>?)null,
                DisplayName = modification.IsFieldModified(nameof(ExternalProduct.DisplayName)) ? Optional.New(source.DisplayName) : (Optional<string>?)null,
                GlobalTradeItemNumber = modification.IsFieldModified(nameof(ExternalProduct.Ean)) ? Optional.New(source.Ean) : (Optional<string>?)null,
                Description = modification.IsFieldModified(nameof(ExternalProduct.Description)) && source.Description != null
                    ? Optional.New(source.Description)
                    : (Optional<string>?)null,
                PhasedOut = modification.IsFieldModified(nameof(ExternalProduct.IsPhasedOut)) && source.IsPhasedOut.HasValue
                    ? Optional.New(source.IsPhasedOut.Value)
                    : (Optional<bool>?)null,
                PhasedOutReplaceProductId = modification.IsFieldModified(nameof(ExternalProduct.PhasedOutReplaceNumber)) && productInfo != null
                    ? Optional.New((int?)productInfo.Id)
                    : (Optional<int?>?)null,
                IncludedInSearch = modification.IsFieldModified(nameof(ExternalProduct.IncludedInSearch)) && source.IncludedInSearch.HasValue
                    ? Optional.New(source.IncludedInSearch.Value)
                    : (Optional<bool>?)null,
                IsFractionalQuantityAllowed = modification.IsFieldModified(nameof(ExternalProduct.IsFractionalQuantityAllowed)) && source.IsFractionalQuantityAllowed.HasValue
                    ? Optional.New(source.IsFractionalQuantityAllowed.Value)
                    : (Optional<bool>?)null,
                OverrideSupportProductInstancesMode = modification.IsFieldModified("SupportProductInstances") && source.SupportProductInstances.HasValue
                    ? Optional.New(source.SupportProductInstances.Value ? OverrideMode.Yes : OverrideMode.No)
                    : (Optional<OverrideMode>?)null,
                IsEnabled = source.IsEnabled.HasValue ? Optional.New(source.IsEnabled.Value) : (Optional<bool>?)null,
                ProductCategoryId = modification.IsFieldModified(nameof(ExternalProduct.CategoryIdentifier)) && categoryId != null ? Optional.New(categoryId.Value) : (Optional<int>?)null,
                OrganizationalUnitId = Optional.New(this.OrganizationalUnitId),
                Type = modification.IsFieldModified(nameof(ExternalProduct.ProductKind)) && productKind != null ? Optional.New(productKind.Value) : (Optional<ProductKind>?)null,
                UsePurchaseQuantitySettings = modification.IsFieldModified("UsePurchaseQuantitySettings") ? Optional.New(source.UsePurchaseQuantitySettings) : null,
            };
        }

        /// <summary>
        /// Returns null without an API call when there is no replacement number. Otherwise it
        /// queries by identifier and returns the product only when the call did not fail and
        /// ResultCode is Success; any other outcome adds an InternalError naming the number and
        /// returns null.
        /// </summary>
        private ProductInfo? GetProductInfo(ExternalProduct source, OperationResult result)
        {
            if (string.IsNullOrEmpty(source.PhasedOutReplaceNumber))
            {
                return null;
            }

            var getProductResult = _apiResolver.ProductApiServiceClient.GetProductInfoByIdentifier(new GetProductInfoByIdentifierRequest()
            {
                Identifier = source.PhasedOutReplaceNumber
            });
            if (getProductResult.IsFailed == false && getProductResult.UnwrapValue().ResultCode == GetResultCode.Success)
            {
                // GetValueOrDefault can still yield null even on Success, and the caller treats
                // null as "not sent".
                return getProductResult.UnwrapValue().GetValueOrDefault();
            }

            result.Add(new Error(ErrorCode.InternalError, "Product " + source.PhasedOutReplaceNumber + " cannot be resolved", ""));
            return null;
        }

        /// <summary>
        /// Does nothing unless the row's supplier identifier resolves from the cache and there are
        /// supplier ids queued for removal; the resolved id only serves as that gate. Each queued
        /// id gets its own delete call, and each failed delete becomes a warning instead of
        /// stopping the import.
        /// </summary>
        private void RemoveProductSuppliers(ExternalProduct newEntity, ProductModifications modification, OperationResult result)
        {
            var supplierId = GetSupplierIdFromCache(newEntity.SupplierIdentifier);
            if (supplierId == null)
            {
                return;
            }

            var toBeRemoved = modification.ProductSuppliersToBeRemoved;
            if (toBeRemoved == null || !toBeRemoved.Any())
            {
                return;
            }

            // The query is lazy: the delete calls run while the foreach below enumerates it, one
            // per id in list order, and only failed ids come out of it.
            var failedModlues = modification.ProductSuppliersToBeRemoved
                .Select(productSupperToBeRemoved => (productSupperToBeRemoved, removeProductSupplierResponse: _apiResolver.ProductSupplierApiServiceClient
                    .DeleteProductSupplier(new DeleteProductSupplierCommand()
                    {
                        EntityId = productSupperToBeRemoved
                    })))
                .Where(a => a.removeProductSupplierResponse.IsFailed)
                .Select(a => a.productSupperToBeRemoved);

            foreach (var productSupperToBeRemoved in failedModlues)
            {
                result.Warnings.Add($"Cannot remove product supplier with id  {productSupperToBeRemoved}");
            }
        }
    }
}
