/*
 * Loads one invoice, with its items and e-payment record, through the invoice service and turns it
 * into the InvoiceDetail the workspace shows. InvoiceDetails.LoadAsync is the single entry point.
 * It fetches the invoice and maps each item into an InvoiceLine. Only when the invoice names a
 * currency does it make a second call, to the currency service. It then builds the header, EAN
 * requisites and status flags from the same invoice object. No state is kept between calls, and
 * every service comes from the IAppContainer passed in.
 */
using Qualara.Core.Contract.Api;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Invoices
{
    /// <summary>Fakturaen med linjer, valuta, EAN og overskrift, som arbejdsrummet viser den (DetailAsync).</summary>
    private static class InvoiceDetails
    {
        /// <summary>
        /// Each line's Db is the amount without VAT, minus the VAT amount when the item has used
        /// VAT, minus cost price times quantity, rounded to two decimals. For example, 200.00
        /// without VAT, no used VAT, cost 60.00 and quantity 2 gives 80.00. A missing cost price
        /// counts as 0. Db stays null for instance purchases, items without inventory data, and
        /// items marked ShouldBeExcludedFromDbDg. IsPaidByCustomer is false only when the contra
        /// settings carry both an action code and a part sale stock account number.
        /// </summary>
        public static async Task<InvoiceDetail> LoadAsync(IAppContainer clients, int invoiceId)
        {
            // A missing invoice throws, so callers never receive null.
            var invoice = (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoiceAsync(new GetInvoiceRequest
            {
                Id = invoiceId,
                PropertiesToLoad = (InvoiceProperties.InvoiceItems | InvoiceProperties.InvoiceEPayPayment).ToOptional()
            })).UnwrapValue().GetValueOrDefault()
                ?? throw new InvalidOperationException(Texts.L("Fakturaen findes ikke længere i Sapera"));
            // Lines follow their Order value. Missing items give an empty list.
            var lines = (invoice.InvoiceItems ?? [])
                .OrderBy(it => it.Order)
                .Select(it => new InvoiceLine(it.InventoryItemData?.DisplayName ?? "", it.Quantity, it.Price, it.AmountBeforeDiscount - it.Amount, it.Amount, it.VatAmount)
                {
                    Id = it.Id,
                    PublicNote = Blank(it.PublicNoteSource ?? it.PublicNote),
                    InternalNote = Blank(it.InternalNoteSource ?? it.InternalNote),
                    ProductId = it.InventoryItemData?.ProductId,
                    InstanceId = it.InventoryItemData?.InstanceId,
                    ActionCodeId = it.ContraAccountSettings?.ActionCodeId,
                    CostInstanceId = it.ContraAccountSettings?.CostProductInstanceId,
                    CostInstanceText = Blank(it.ContraAccountSettings?.CostProductInstanceDisplayName),
                    CostPrice = it.InventoryItemData?.CostPrice,
                    Inventory = it.InventoryItemData,
                    IsPaidByCustomer = it.ContraAccountSettings is not { ActionCodeId: not null, PartSaleStockAccountNumber: not null },
                    Uuid = it.Uuid,
                    FixedGroup = it.FixedPriceGroup?.Number,
                    VariantId = it.InventoryItemData?.VariantId,
                    LocationId = it.Location is { LocationId: > 0 } location ? location.LocationId : null,
                    LocationName = Blank(it.Location?.DisplayName),
                    AmountWithoutVat = it.AmountWithoutVat,
                    Db = it.IsProductInstancePurchase || it.InventoryItemData is null || it.InventoryItemData.ShouldBeExcludedFromDbDg
                        ? null
                        : Math.Round(it.AmountWithoutVat - (it.HasUsedVat ? it.VatAmount : 0m) - it.InventoryItemData.CostPrice.GetValueOrDefault() * it.Quantity, 2, MidpointRounding.AwayFromZero)
                })
                .ToList();
            // The default currency leaves the currency and the rate null.
            string? currency = null;
            // The currency service is called only when the invoice carries a currency id. Without
            // one, the currency and rate stay null.
            if (invoice.Currency?.CurrencyId is { } currencyId)
            {
                // Only the first returned currency is used, so an empty result also leaves the
                // currency null.
                var one = (await clients.Resolve<ICurrencyApiServiceAsyncClient>().GetCurrenciesAsync(new GetCurrenciesRequest
                {
                    Ids = new List<int> { currencyId }.ToOptional<IList<int>>()
                })).UnwrapValues().FirstOrDefault();
                // A default currency is treated like no currency, so its ISO code is not kept.
                if (one is { IsDefault: false })
                    currency = one.IsoCode;
            }
            // The rate is passed only when a non-default currency was found, so a default-currency
            // invoice gets a null rate even if the invoice holds one. HasUncollectedPayment needs
            // an e-payment whose captured amount is exactly 0. CanSendEan checks the customer EAN
            // and falls back to the other payer's only when the customer's is null, not when it is
            // empty. It also needs an item with a positive product id.
            return new InvoiceDetail(lines, currency, currency is null ? null : invoice.Currency?.Rate)
            {
                HasUncollectedPayment = invoice.InvoiceEPayPayment is { CapturedAmount: 0m },
                CanSendEan = !string.IsNullOrWhiteSpace(invoice.Customer?.Ean ?? invoice.OtherPayer?.Ean)
                             && (invoice.InvoiceItems ?? []).Any(it => it.InventoryItemData?.ProductId is > 0),
                EanSent = invoice.EanRequisitionId is not null,
                Ean = new EanRequisites(
                    Blank(invoice.Customer?.Ean),
                    Blank(invoice.Customer?.OrganizationIdentifier),
                    invoice.OtherPayer?.ActorId is not null,
                    Blank(invoice.OtherPayer?.Ean),
                    Blank(invoice.OtherPayer?.OrganizationIdentifier)),
                Header = new InvoiceHeader(invoice.InvoiceDate, invoice.PaymentDueDate, Blank(invoice.CustomerReferenceNumber), Blank(invoice.RequisitionNumber),
                    Blank(invoice.PublicNoteSource ?? invoice.PublicNote), Blank(invoice.InternalNoteSource ?? invoice.InternalNote))
                {
                    IsExemptVat = invoice.IsExemptVat,
                    IsCostPriceInvoice = invoice.IsCostPriceInvoice,
                    PaymentTerm = Blank(invoice.PaymentTerm?.Identifier),
                    OrganizationalUnitId = invoice.OrganizationalUnitId,
                    Subject = Blank(invoice.Subject),
                    CurrencyId = invoice.Currency?.CurrencyId,
                    Email = Blank(invoice.Email),
                    Phone = Blank(invoice.PhoneNumber),
                    ContactPerson = Contact(invoice.ContactPerson),
                    Requestor = Contact(invoice.Requestor),
                    OtherPayer = invoice.OtherPayer?.ActorId is { } actorId ? new InvoiceContact(actorId, invoice.OtherPayer.FullName ?? "") : null
                },
                CanMoveToDraft = invoice.State is InvoiceState.Booked or InvoiceState.PaymentInProgress
            };
        }
    }
}
