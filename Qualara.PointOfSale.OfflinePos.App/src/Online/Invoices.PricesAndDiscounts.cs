/*
 * Builds price and discount updates for an invoice from server-side services. A price reset loads
 * the invoice with its items and the customer's debtor preferences, asks ResetPriceAsync for each
 * eligible item and turns changed prices into item updates that keep each line's current discount
 * ratio. Toggling a discount runs the discount calculation twice: once to read which discounts
 * apply to each line, then again with edited included and excluded sets, returning the
 * recalculated discounts for the affected lines. Small static helpers build lookup keys and
 * calculation lines from invoice items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Invoices
{
    /// <summary>
    /// Fetches the customer's debtor preferences for the given organizational unit; when the
    /// response carries no value the result is the default, which the caller treats as no
    /// preferences.
    /// </summary>
    private static async Task<DebtorCategoryPreferences> load(IAppContainer clients, int ouId, int id)
    {
        var response = await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>().GetActorDebtorPreferencesAsync(new GetActorDebtorPreferencesRequest
        {
            ActorId = id,
            OrganizationalUnitId = ouId.ToOptional(),
        });

        return response
            .UnwrapValue()
            .GetValueOrDefault();
    }

    private static bool isOrganizationalUnit(OrganizationalUnit it, int defaultOu) => it.Id == defaultOu;

    /// <summary>
    /// Takes the first value whose field system name matches; yields null when no field matches.
    /// </summary>
    private static string? fieldValue(List<EavFieldValue> values, string name) =>
        values.FirstOrDefault(it => it.Field.SystemName == name)?.StringValue;

    /// <summary>
    /// A changed VAT exemption forces a reset even when the item's financial data was edited by
    /// hand.
    /// </summary>
    private static bool resetsFinancialData(InvoiceItem it, bool exemptChanged) =>
        exemptChanged || !it.IsFinancialDataChangedManually;

    private static SalesItemFinancialDataKey financialDataKey(InvoiceItem it, int ouId, int customerId, bool exemptVat) =>
        new SalesItemFinancialDataKey
        {
            ProductId = it.InventoryItemData.ProductId,
            OrganizationalUnitId = ouId,
            CustomerActorId = customerId,
            IsExemptVat = exemptVat,
            IsUsed = it.HasUsedVat,
            ForceSaleAsNew = it.ForceSaleAsNew,
            IsProductInstancePurchase = it.IsProductInstancePurchase
        };

    /// <summary>
    /// Uses the price for this item id from prices when there is one, else the item's own price,
    /// rounded with the default midpoint-to-even rule: quantity 3 at 9.995 gives 29.985, which
    /// rounds to 29.98. Null discount lists become empty id lists.
    /// </summary>
    private static DiscountCalculationLine discountLine(InvoiceItem it, Dictionary<int, decimal> prices) =>
        new DiscountCalculationLine
        {
            DiscountProductInfo = new DiscountProductInfo
            {
                ProductId = it.InventoryItemData.ProductId,
                VariantId = it.InventoryItemData.VariantId,
                InstanceId = it.InventoryItemData.InstanceId
            },
            Amount = Math.Round(it.Quantity * prices.GetValueOrDefault(it.Id, it.Price), 2),
            Quantity = it.Quantity,
            ExcludedAutomaticDiscountIds = (it.ExcludedAutomaticDiscounts ?? []).Select(discount => discount.DiscountId).ToList(),
            IncludedManualDiscountIds = (it.IncludedManualDiscounts ?? []).Select(discount => discount.DiscountId).ToList()
        };

    private async Task<IReadOnlyList<IModelUpdateContract<InvoiceModificationContext>>> resetPrices(IAppContainer clients, int invoiceId, bool useCostPrices)
    {
        var invoice = (await clients.Resolve<IInvoiceApiServiceAsyncClient>()
                .GetInvoiceAsync(new GetInvoiceRequest
                {
                    Id = invoiceId,
                    PropertiesToLoad = InvoiceProperties.InvoiceItems
                })).UnwrapValue()
            .GetValueOrDefault();

        // A missing invoice aborts the whole reset with a localized message rather than returning
        // no updates.
        if (invoice is null)
        {
            throw new InvalidOperationException(Texts.L("Fakturaen findes ikke længere i Sapera"));
        }

        // Looked up only when the invoice has a customer; with no customer or no stored
        // preferences it stays null and is passed on as null.
        var defaultSalesPriceTypeId = invoice.Customer?.ActorId is { } customerActorId
            ? await load(clients, invoice.OrganizationalUnitId, customerActorId) is { } preferences
                ? preferences.DefaultSalesPriceTypeId
                : null
            : null;

        var result = new List<IModelUpdateContract<InvoiceModificationContext>>();

        // Skips lines without a positive product id and lines whose price was set by hand, so
        // manual prices survive a reset; a null item list yields no updates.
        foreach (var item in (invoice.InvoiceItems ?? [])
                     .Where(it => it.InventoryItemData?.ProductId is > 0 && !it.IsPriceChangedManually))
        {
            // A missing VAT rate is passed as zero.
            var estimatedPrice = await ResetPriceAsync(clients, invoice.OrganizationalUnitId, item, useCostPrices, invoice.IsExemptVat, defaultSalesPriceTypeId, item.FinancialData?.VatRate ?? 0);

            // A null estimate, or one equal to the current price, produces no update.
            if (estimatedPrice is { } value && value != item.Price)
            {
                // Despite its name this holds the new line amount before discount, quantity times
                // the new price.
                var manualDiscountAmount = Math.Round(item.Quantity * value, 2);

                // Keeps the line's current discount ratio on the new amount: 200 before discount
                // and 180 after give 10 percent, so two units at a new price of 120 (240) get a
                // discount of 24. A zero amount before discount gives zero and avoids dividing by
                // zero.
                var lineDiscountAmount = item.AmountBeforeDiscount != 0
                    ? Math.Round((item.AmountBeforeDiscount - item.Amount) / item.AmountBeforeDiscount * manualDiscountAmount, 2)
                    : 0;

                result.Add(new ChangeInvoiceItemModelUpdate
                {
                    ItemId = item.Id,
                    Price = value.ToOptional(),
                    ManualDiscountAmount = lineDiscountAmount.ToOptional()
                });
            }
        }

        return result;
    }

    private async Task<List<IModelUpdateContract<InvoiceModificationContext>>> DiscountItemAsync(IAppContainer clients, int invoiceId, int discountId)
    {
        // The first pass, with no override, reports the discounts currently applied and available
        // on each line.
        var result = await CalculateDiscountsAsync(clients, invoiceId, null);

        // Whether this list is empty decides, for the whole invoice, whether the discount is being
        // removed or added.
        var discounts = result.Lines
            .Where(it => it.Item2.AppliedDiscounts.Any(discount => discount.DiscountId == discountId))
            .ToList();

        // Taken from the first line that offers the discount; if no line offers it, the discount
        // is treated as automatic.
        var isManual = result.Lines.SelectMany(it => it.Item2.AvailableDiscounts ?? [])
            .FirstOrDefault(it => it.DiscountId == discountId)?.IsManual ?? false;

        // Starting sets per item id: included holds the applied ids and excluded the available ids
        // that are currently excluded. Duplicate item ids make ToDictionary throw.
        var sets = result.Lines.ToDictionary(line => line.Item1.Id, line => (
            included: line.Item2.AppliedDiscounts.Select(it => it.DiscountId).ToList(),
            excluded: (line.Item2.AvailableDiscounts ?? []).Select(it => it.DiscountId).Where(it => (line.Item2.ExcludedAutomaticDiscountIds ?? []).Contains(it)).ToList()));

        // When removing, only the lines that carry the discount change; when adding, every line
        // that offers it or currently excludes it changes.
        var touched = discounts.Any()
            ? discounts
            : result.Lines
                .Where(it => (it.Item2.AvailableDiscounts ?? []).Any(discount => discount.DiscountId == discountId)
                             || (it.Item2.ExcludedAutomaticDiscountIds ?? []).Contains(discountId))
                .ToList();

        foreach (var line in touched)
        {
            // The tuple holds references to the lists in sets, so the edits below change the sets
            // passed to the second calculation.
            var item = sets[line.Item1.Id];

            // When the discount is already applied, a manual discount leaves the included set and
            // an automatic one joins the excluded set. When it is not applied, a manual discount
            // joins the included set and an automatic one leaves the excluded set. The Contains
            // checks stop duplicate ids.
            if (discounts.Any())
            {
                if (isManual)
                {
                    item.included.Remove(discountId);
                }
                else
                {
                    if (!item.excluded.Contains(discountId))
                    {
                        item.excluded.Add(discountId);
                    }
                }
            }
            else
            {
                if (isManual)
                {
                    if (!item.included.Contains(discountId))
                    {
                        item.included.Add(discountId);
                    }
                }
                else
                {
                    item.excluded.Remove(discountId);
                }
            }
        }

        // Recalculates with the edited sets, handed on as the calculation takes them (exclusions
        // first), and returns updates only for the touched lines. Ids missing from the sets get null.
        var update = (await CalculateDiscountsAsync(clients, invoiceId, id => sets.TryGetValue(id, out var items) ? (items.excluded, items.included) : null)).Lines
            .Where(it => touched.Any(line => line.Item1.Id == it.Item1.Id))
            .Select(line => new ChangeInvoiceItemModelUpdate
            {
                ItemId = line.Item1.Id,
                CalculatedDiscount = new SaleItemCalculatedDiscountModel
                {
                    Discounts = line.Item2.AppliedDiscounts.Select(it => new SalesItemDiscountReferenceModel { DiscountId = it.DiscountId }).ToList(),
                    ExcludedAutomaticDiscounts = line.Item2.ExcludedAutomaticDiscountIds.Select(it => new SalesItemDiscountReferenceModel { DiscountId = it }).ToList()
                }.ToOptional()
            });

        // Casts each update to the contract interface while building the list.
        return update.ToList<IModelUpdateContract<InvoiceModificationContext>>();
    }
}
