/*
 * Holds private helper types nested in the partial OrderEditing class that turn service entities
 * into editor models and back. Projections is a stateless shared instance of one-argument mappings
 * and predicates for sales-order and quote lines, EAV field options, related products, item
 * states, actors and settings. OrderLoader fetches one sales order by id with the edit property
 * set and resolves EAV field system names from a caller-supplied map. QuoteChangeTracker copies
 * only changed text fields into a quote update and records whether any were copied. Both of those
 * classes read public fields, which the caller must assign before calling their methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Qualara.Actors.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Orders
{
    public sealed partial class OrderEditing
    {
        /// <summary>
        /// Has no fields, so the single shared instance can be used from any call without setup.
        /// </summary>
        private sealed class Projections
        {
            public static readonly Projections Instance = new Projections();

            internal bool HasEavField(SalesOrderTypeField it)
            {
                return it.EavField != null;
            }


            internal int EavFieldId(SalesOrderTypeField it)
            {
                // Dereferences EavField directly, so a field without one throws
                // NullReferenceException; filter with HasEavField first.
                return it.EavField.Id;
            }


            internal string EavFieldSystemName(SalesOrderTypeField it)
            {
                // Has the same precondition as EavFieldId: EavField must be non-null.
                return it.EavField.SystemName;
            }


            internal int AppliedRuleId(SalesOrderAppliedProductRule it)
            {
                return it.SalesOrderProductRuleId;
            }


            internal int ItemOrder(SalesOrderItem it)
            {
                return it.Order;
            }


            /// <summary>Maps a sales-order line to an editable line.</summary>
            internal OrderLineEdit ToLineEdit(SalesOrderItem it)
            {
                // Blank notes, a zero manual discount and a non-positive location id all become
                // null, so the editor sees "not set" rather than empty values. The fixed-price
                // group fields are filled only when the group has a Number. The line is locked
                // once any quantity has been invoiced or dispatched, e.g. 0.5 dispatched gives
                // IsLocked true. It is excluded from profit if the DbDg flag is set or it is an
                // instance purchase. UsedVatRate is copied only when HasUsedVat is set, and
                // InventoryJson keeps a JSON snapshot of the inventory data.
                return new OrderLineEdit
                {
                    Id = it.Id,
                    ProductId = it.InventoryItemData?.ProductId ?? 0,
                    VariantId = it.InventoryItemData?.VariantId,
                    Name = it.InventoryItemData?.DisplayName ?? "",
                    Quantity = it.Quantity,
                    Price = it.Price,
                    ActionCodeId = it.ContraAccountSettings?.ActionCodeId,
                    CostInstanceId = it.ContraAccountSettings?.CostProductInstanceId,
                    CostInstanceText = it.ContraAccountSettings?.CostProductInstanceDisplayName,
                    StateId = it.StateId,
                    Uuid = it.Uuid,
                    PublicNote = string.IsNullOrWhiteSpace(it.PublicNoteSource) ? null : it.PublicNoteSource,
                    InternalNote = string.IsNullOrWhiteSpace(it.InternalNoteSource) ? null : it.InternalNoteSource,
                    DispatchedQuantity = it.DispatchedQuantity,
                    InvoicedQuantity = it.InvoicedQuantity,
                    AwaitsDeliveryQuantity = it.AwaitsDeliveryQuantity,
                    LocationName = string.IsNullOrWhiteSpace(it.Location?.DisplayName) ? null : it.Location.DisplayName,
                    LocationId = it.Location?.LocationId is int locationId && locationId > 0 ? locationId : (int?)null,
                    LocationUnitId = it.Location?.OrganizationalUnitId,
                    InstanceId = it.InventoryItemData?.InstanceId,
                    IsInstanceProduct = it.InventoryItemData?.IsProductInstanceRequired ?? false,
                    InventoryJson = it.InventoryItemData != null ? JsonSerializer.Serialize(it.InventoryItemData) : null,
                    FixedGroup = it.FixedPriceGroup?.Number,
                    FixedAsOneLine = it.FixedPriceGroup?.Number != null && it.FixedPriceGroup.AsOneLine,
                    FixedGroupText = it.FixedPriceGroup?.Number != null && !string.IsNullOrWhiteSpace(it.FixedPriceGroup.GroupLineText)
                        ? it.FixedPriceGroup.GroupLineText
                        : null,
                    FixedGroupQuantity = it.FixedPriceGroup?.Number != null ? it.FixedPriceGroup.Quantity : null,
                    Discount = it.ManualDiscountAmount != 0m ? it.ManualDiscountAmount : (decimal?)null,
                    IsLocked = it.InvoicedQuantity != 0m || it.DispatchedQuantity != 0m,
                    VatRate = LineVatRate(it),
                    IsExemptVat = it.IsExemptVat,
                    CostPrice = it.InventoryItemData?.CostPrice,
                    IsExcludedFromProfit = (it.InventoryItemData?.ShouldBeExcludedFromDbDg ?? false) || it.IsProductInstancePurchase,
                    UsedVatRate = it.HasUsedVat ? it.FinancialData?.UsedVatRate : null
                };
            }


            internal int OptionOrder(EavFieldOption option)
            {
                return option.Order;
            }


            internal (int, string) OptionIdAndName(EavFieldOption option)
            {
                // Returns the id and the display name together so the option can be keyed by id
                // and shown by name.
                return (option.Id, option.DisplayName);
            }


            /// <summary>Maps a quote line to an editable line.</summary>
            internal OrderLineEdit ToLineEdit(SalesOrderQuoteItem it)
            {
                // Quote lines derive the VAT rate from their amounts. Exempt lines get 0, and a
                // zero AmountWithoutVat falls back to 25 so the division never runs on zero.
                // Otherwise the rate is (Amount - AmountWithoutVat) / AmountWithoutVat times
                // 100, rounded to two decimals. Unlike sales-order lines, quote lines
                // never set delivery quantities, location, lock state or used VAT, and only the
                // DbDg flag excludes them from profit.
                return new OrderLineEdit
                {
                    Id = it.Id,
                    ProductId = it.InventoryItemData?.ProductId ?? 0,
                    VariantId = it.InventoryItemData?.VariantId,
                    Name = it.InventoryItemData?.DisplayName ?? "",
                    Quantity = it.Quantity,
                    Price = it.Price,
                    ActionCodeId = it.ContraAccountSettings?.ActionCodeId,
                    CostInstanceId = it.ContraAccountSettings?.CostProductInstanceId,
                    CostInstanceText = it.ContraAccountSettings?.CostProductInstanceDisplayName,
                    StateId = it.StateId,
                    Uuid = it.Uuid,
                    PublicNote = string.IsNullOrWhiteSpace(it.PublicNoteSource) ? null : it.PublicNoteSource,
                    InternalNote = string.IsNullOrWhiteSpace(it.InternalNoteSource) ? null : it.InternalNoteSource,
                    InstanceId = it.InventoryItemData?.InstanceId,
                    IsInstanceProduct = it.InventoryItemData?.IsProductInstanceRequired ?? false,
                    InventoryJson = it.InventoryItemData != null ? JsonSerializer.Serialize(it.InventoryItemData) : null,
                    FixedGroup = it.FixedPriceGroup?.Number,
                    FixedAsOneLine = it.FixedPriceGroup?.Number != null && it.FixedPriceGroup.AsOneLine,
                    FixedGroupText = it.FixedPriceGroup?.Number != null && !string.IsNullOrWhiteSpace(it.FixedPriceGroup.GroupLineText)
                        ? it.FixedPriceGroup.GroupLineText
                        : null,
                    FixedGroupQuantity = it.FixedPriceGroup?.Number != null ? it.FixedPriceGroup.Quantity : null,
                    Discount = it.ManualDiscountAmount != 0m ? it.ManualDiscountAmount : (decimal?)null,
                    VatRate = it.IsExemptVat
                        ? 0m
                        : it.AmountWithoutVat != 0m
                            ? Math.Round((it.Amount - it.AmountWithoutVat) / it.AmountWithoutVat * 100m, 2)
                            : OrderLineEdit.DefaultVatRate,
                    IsExemptVat = it.IsExemptVat,
                    CostPrice = it.InventoryItemData?.CostPrice,
                    IsExcludedFromProfit = it.InventoryItemData?.ShouldBeExcludedFromDbDg ?? false
                };
            }


            internal int RelatedOrder(RelatedProduct it)
            {
                return it.Order;
            }


            internal RelatedOffer ToRelatedOffer(RelatedProduct it)
            {
                string? variantName = it.Variant?.DisplayName;
                // With no variant name, the product name is used, or "#42" for ProductId 42 when
                // Product is null. With one, the result is "Chair · Red" for product "Chair" and
                // variant "Red".
                string name = string.IsNullOrEmpty(variantName)
                    ? it.Product?.DisplayName ?? $"#{it.ProductId}"
                    : it.Product?.DisplayName + " · " + variantName;
                // Arguments are positional, so they must stay in the RelatedOffer constructor's
                // order: ids, name, quantity, scaling flag, price, price percent, auto-add flag.
                return new RelatedOffer(it.ProductId, it.VariantId, name, it.Quantity, it.ShouldScaleWithMainProductQuantity, it.Price, it.PricePercent, it.AddAutomatically);
            }


            internal bool IsTaskTypeRequiredSetting(SettingValueOnly it)
            {
                // The comparison is an exact, case-sensitive string match against the class's
                // setting-name constant, as are the three predicates below.
                return it.SystemName == TaskTypeRequiredSetting;
            }


            internal bool IsAskOperatorSetting(SettingValueOnly it)
            {
                return it.SystemName == AskOperatorSetting;
            }


            internal bool IsForceOperatorSetting(SettingValueOnly it)
            {
                return it.SystemName == ForceOperatorSetting;
            }


            internal bool IsShowItemStateSetting(SettingValueOnly it)
            {
                return it.SystemName == ShowItemStateSetting;
            }


            /// <summary>
            /// Resolves the client from the container on every call. Returns every item state as
            /// keyed results without checking individual values.
            /// </summary>
            internal async Task<IList<KeyedResult<int, SalesOrderItemState>>> LoadItemStatesAsync(IAppContainer clients)
            {
                return
                    (
                        await clients.Resolve<ISalesOrderItemStateApiServiceAsyncClient>()
                            .GetSalesOrderItemStatesAsync(new GetSalesOrderItemStatesRequest())
                    )
                        .UnwrapValue();
            }


            internal SalesOrderItemState ItemStateValue(KeyedResult<int, SalesOrderItemState> it)
            {
                // Yields the type's default when this keyed result carries no value, so callers
                // should expect that for failed entries.
                return it.GetValueOrDefault();
            }


            internal ItemStateInfo ToItemStateInfo(SalesOrderItemState it)
            {
                // Keeps only the id, display name and blocker flag that the editor uses.
                return new ItemStateInfo(it.Id, it.DisplayName, it.IsBlocker);
            }


            internal string ItemStateName(ItemStateInfo it)
            {
                return it.Name;
            }


            internal CustomerInfo ToCustomerInfo(Actor it)
            {
                // Only the first phone and the first e-mail are taken; a missing or empty list
                // gives null. A null ActorText becomes an empty name.
                return new CustomerInfo
                {
                    Id = it.Id,
                    Name = it.ActorText ?? "",
                    Kind = 1,
                    Phone = it.Phones?.FirstOrDefault()?.Phone?.Number,
                    Email = it.Emails?.FirstOrDefault()?.Email?.Address
                };
            }


            internal bool HasText(string text)
            {
                // False for null, empty and whitespace-only text.
                return !string.IsNullOrWhiteSpace(text);
            }
        }


        private sealed class OrderLoader
        {
            /// <summary>
            /// The sales-order id that LoadOrderAsync requests; it must be set before that call.
            /// </summary>
            public int id;

            /// <summary>
            /// Maps field ids to system names for values that arrive without their Field loaded. It
            /// must be assigned before HasKnownField or FieldSystemName is used.
            /// </summary>
            public Dictionary<int, string> systemNames;

            public async Task<SalesOrder?> LoadOrderAsync(IAppContainer clients)
            {
                // Everything the editor needs (ForEdit) is requested together, in one call. Returns the default when the
                // result carries no value.
                return
                    (
                        await clients.Resolve<ISalesOrderApiServiceAsyncClient>()
                            .GetSalesOrderAsync
                            (new GetSalesOrderRequest
                            {
                                Id = id,
                                PropertiesToLoad = Optional.ToOptional(SalesOrderProperties.ForEdit)
                            })
                    )
                        .UnwrapValue()
                        .GetValueOrDefault();
            }


            public bool HasKnownField(EavFieldValue it)
            {
                // A value counts as known if the map has its id or it carries its own Field, which
                // is the condition FieldSystemName needs.
                return systemNames.ContainsKey(it.FieldId) || it.Field != null;
            }


            public string FieldSystemName(EavFieldValue it)
            {
                // Prefers the system name on the loaded Field and falls back to the map. An id
                // absent from the map throws KeyNotFoundException, so filter with HasKnownField
                // first.
                return it.Field?.SystemName ?? systemNames[it.FieldId];
            }
        }


        private sealed class QuoteChangeTracker
        {
            /// <summary>
            /// Becomes true as soon as any SetIfChanged call writes a value. It is never reset
            /// here, so one tracker serves one edit.
            /// </summary>
            public bool changed;

            /// <summary>
            /// Collects the changed fields. It must be assigned before any setter runs, since the
            /// setters write straight into it.
            /// </summary>
            public ChangeSalesOrderQuoteModelUpdate change;

            internal void SetIfChanged(string old, string value, Action<Optional<string>> set)
            {
                // Both sides pass through Clean before the comparison, so values that Clean makes
                // equal are not treated as a change.
                if (Clean(old) == Clean(value))
                {
                    return;
                }

                set(new Optional<string> { Value = Clean(value) });
                // Runs only after the setter has stored the cleaned new value, so the flag and the
                // update model stay consistent.
                changed = true;
            }


            internal void SetSubject(Optional<string> it)
            {
                // This setter and the ones below match Action<Optional<string>>, so each can be
                // passed to SetIfChanged to route a cleaned value to one field of the update.
                change.Subject = it;
            }


            internal void SetRequisitionNumber(Optional<string> it)
            {
                change.RequisitionNumber = it;
            }


            internal void SetCustomerReferenceNumber(Optional<string> it)
            {
                change.CustomerReferenceNumber = it;
            }


            internal void SetPublicNote(Optional<string> it)
            {
                change.PublicNoteSource = it;
            }


            internal void SetInternalNote(Optional<string> it)
            {
                change.InternalNoteSource = it;
            }
        }


        private sealed partial class RelatedOffersLoader
        {
            /// <summary>
            /// Public and unset by default, so it stays 0 until whoever creates the loader assigns
            /// it.
            /// </summary>
            public int productId;
        }
    }
}
