/*
 * Turns an add-item journal entry into a new line on a Sapera sales order. The handler decodes the
 * payload and loads the order, whose organisational unit and customer then scope each later
 * lookup. It takes the product's prices and flags from the catalogue, gets financial data from
 * accounting, falling back to the product's sales account, and gets a stock location. It then
 * sends one create-line update. A missing order, product or sales account stops the change with a
 * translated message.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders;

/// <summary>
/// Adds an item to a Sapera sales order. The line is priced from the catalogue when the change is
/// applied, and a missing order or product is refused with a message for the operator.
/// </summary>
public sealed class AddItemHandler(SaperaSession session, SalesOrderService orders) : SalesOrderHandlerBase(session, orders)
{
    public override string Kind => "salesorder.additem";

    /// <summary>
    /// Decodes the same payload type as DoApplyAsync, so both read the order from one field.
    /// </summary>
    protected override int OrderId(JournalEntry entry) => SalesOrderService.Read<AddItemChange>(entry.Payload).OrderId;

    protected override async Task<string?> DoApplyAsync(JournalEntry entry)
    {
        var change = SalesOrderService.Read<AddItemChange>(entry.Payload);
        // The order must be loaded first, because its organisational unit and customer feed the
        // product, financial and location calls below; a null result refuses the change.
        var order = await LoadAsync(change.OrderId)
            ?? throw new ChangeRefusedException(Texts.L("Ordren findes ikke"));
        var ou = order.OrganizationalUnitId;

        // The catalogue decides what the line costs now, not the price the kiosk saw.
        var product = await Session.CallAsync(async clients => (await ((IQualaraAppContainer)clients).Resolve<IProductApiServiceAsyncClient>().GetProductInfoAsync(
            new GetProductInfoRequest { Id = change.ProductId, OrganizationUnitId = ou.ToOptional() })).UnwrapValue().GetValueOrDefault())
            ?? throw new ChangeRefusedException(Texts.LF("Produktet {0} findes ikke i Sapera", change.Name));

        // An order without a customer passes a null customer id to the financial lookup.
        var financial = await FinancialDataAsync(product, ou, order.Customer?.ActorId);
        // The variant is sent only when the change has one; otherwise the field stays null and the
        // location is asked for the product alone.
        var location = await Session.CallAsync(async clients => (await ((IQualaraAppContainer)clients).Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderItemStockLocationAsync(
            new GetSalesOrderItemStockLocationRequest { OrganizationalUnitId = ou, ProductId = change.ProductId, VariantId = change.VariantId?.ToOptional() })).UnwrapValue());

        // Quantity, uuid, variant and display name come from the kiosk's change, while price, cost
        // price and permission flags come from the fetched product.
        return await UpdateAsync(change.OrderId, new CreateSalesOrderItemModelUpdate
        {
            Uuid = change.Uuid.ToOptional(),
            Quantity = change.Quantity,
            Price = product.SalesPrice,
            Location = location.ToOptional(),
            InventoryItemData = new SalesItemInventoryData
            {
                ProductId = product.Id,
                VariantId = change.VariantId,
                ProductIdentifier = product.ProductIdentifier,
                ProductKind = product.Type,
                DisplayName = change.Name,
                CostPrice = product.CostPrice,
                IsFractionalQuantityAllowed = product.IsFractionalQuantityAllowed,
                IsCustomDisplayNameAllowed = product.AllowCustomDisplayName,
                IsProductInstanceRequired = product.IsInstanceRequired,
                IsPriceChangeAllowed = product.IsPriceChangeAllowed,
                IsUserDefinedPriceAllowed = product.IsUserDefinedPriceAllowed,
            },
            FinancialData = financial,
        });
    }

    // Asks the accounting service for the line's financial data; only a refusal from the query
    // itself falls back to the product's sales account, any other failure is passed on.
    private async Task<SalesItemFinancialData> FinancialDataAsync(ProductInfo product, int ou, int? customerId)
    {
        // Only the accounting query sits inside the try, so a refusal from the fallback account
        // lookup is never caught here.
        try
        {
            // One key is sent per request, with every flag false, so the answer is for an ordinary
            // new sale with VAT at the order's unit and customer.
            var answered = await Session.CallAsync(async clients => (await ((IQualaraAppContainer)clients).Resolve<ISalesItemAccountingApiServiceAsyncClient>().GetSalesItemsFinancialDataAsync(
                new GetSalesItemsFinancialDataRequest
                {
                    Keys =
                    [
                        new SalesItemFinancialDataKey
                        {
                            ProductId = product.Id,
                            OrganizationalUnitId = ou,
                            CustomerActorId = customerId,
                            IsExemptVat = false,
                            IsUsed = false,
                            ForceSaleAsNew = false,
                            IsProductInstancePurchase = false,
                        },
                    ],
                })).UnwrapValue());
            // An empty answer, or a first entry with no value, also reaches the fallback below,
            // the same as a refusal.
            if (answered.FirstOrDefault()?.GetValueOrDefault() is { } data)
            {
                return data;
            }
        }
        catch (MisaviaRefusedException)
        {
            // Fall through to the product's own sales account.
        }

        // Build the data from the product's sales account and that account's VAT.
        var salesAccount = product.IsSoldWithoutVatByDefault ? product.SalesAccountWithoutVatNumber : product.SalesAccountNumber;
        // For example, a product sold without VAT by default looks up its without-VAT sales
        // account number; otherwise the normal sales account is used. An unknown number refuses
        // the change, naming that number.
        var account = await Session.CallAsync(async clients => (await ((IQualaraAppContainer)clients).Resolve<IFinancialAccountApiServiceAsyncClient>().GetFinancialAccountByNumberAsync(
            new GetFinancialAccountByNumberRequest { OrganizationalUnitId = ou.ToOptional(), Number = salesAccount })).UnwrapValue().GetValueOrDefault())
            ?? throw new ChangeRefusedException(Texts.LF("Salgskontoen {0} findes ikke i Sapera", salesAccount));

        // Rate and VAT account stay null when the account has no VAT type, while the discount and
        // used-VAT accounts come from the product, not the account.
        return new SalesItemFinancialData
        {
            SaleFinancialAccountNumber = account.Number,
            DiscountAccountNumber = product.DiscountAccountNumber,
            UsedVatFinancialAccountNumber = product.UsedSalesAccountNumber,
            VatRate = account.VatType?.Rate,
            VatAccountNumber = account.VatType?.Account?.Number,
        };
    }
}
