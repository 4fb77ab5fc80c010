/*
 * Turns a sales order quote, fetched by id, into a new sales order within one session call. It
 * reads the quote, builds a list of model updates (customer data, header fields, an optional
 * product instance, then item lines), sends them in one create command and returns the new order's
 * id. A missing quote, a result code other than Success, or a result without a sales order raises
 * an InvalidOperationException with a localized message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Documents
{
    /// <summary>
    /// Both service calls run inside the same session callback and use the clients it supplies.
    /// </summary>
    public async Task<int> CreateSalesOrderAsync(int quoteId) => await access.Session.CallAsync(async clients =>
    {
        var quoteResult = await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>().GetSalesOrderQuoteAsync(new GetSalesOrderQuoteRequest
        {
            Id = quoteId,
        });

        // A null quote stops the method before any update is built or sent.
        var quote = quoteResult.UnwrapValue().GetValueOrDefault() ?? throw new InvalidOperationException(Texts.L("Tilbuddet findes ikke længere i Sapera"));
        var all = new List<IModelUpdateContract<SalesOrder>>();

        // generalUpdates and t are further names for the list in all, so every Add lands in the
        // single list that becomes ModelUpdates.
        var generalUpdates = all;
        var updateCustomer = new SetSalesOrderCustomerDataModelUpdate
        {
            Actor = new() { Value = quote.Customer },
        };

        // The address is passed on only when its first line has non-whitespace text; otherwise
        // Address stays null.
        updateCustomer.Address = !string.IsNullOrWhiteSpace(quote.Address?.AddressLine1) ? new() { Value = quote.Address } : null;
        updateCustomer.Email = new() { Value = quote.Email };
        updateCustomer.Phone = new() { Value = quote.PhoneNumber };

        generalUpdates.Add(updateCustomer);

        // Each note prefers its source field and falls back to the plain note only when the source
        // is null.
        generalUpdates.Add(new ChangeSalesOrderModelUpdate
        {
            Subject = new() { Value = quote.Subject },
            RequisitionNumber = new() { Value = quote.RequisitionNumber },
            CustomerReferenceNumber = new() { Value = quote.CustomerReferenceNumber },
            PublicNoteSource = new() { Value = quote.PublicNoteSource ?? quote.PublicNote },
            InternalNoteSource = new() { Value = quote.InternalNoteSource ?? quote.InternalNote },
            IsExemptVat = Optional.ToOptional(quote.IsExemptVat),
        });

        var t = generalUpdates;

        // The product instance update is added only when the quote carries an instance id.
        if (quote.ProductInstance?.ProductInstanceId is not null)
            t.Add(new SetSalesOrderProductInstanceModelUpdate { ProductInstance = quote.ProductInstance! });

        var order = 0;

        // A null item collection counts as empty; items are taken in ascending Order.
        var nTimes = (quote.SalesOrderQuoteItems ?? new List<SalesOrderQuoteItem>()).OrderBy(it => it.Order);
        
        foreach (var i in nTimes)
        {
            // An item that needs a product instance but has none yet becomes one line per unit.
            var needsOneLinePerUnit = i.InventoryItemData?.IsProductInstanceRequired == true
                    && i.InventoryItemData.InstanceId is null && i.Quantity != decimal.Zero;

            var createLines = needsOneLinePerUnit ? (int)Math.Abs(i.Quantity) : 1;
            var rest = needsOneLinePerUnit ? Math.Round(i.ManualDiscountAmount / createLines, 2) : i.ManualDiscountAmount;

            for (var l = 0; l < createLines; l++)
            {
                var last = l == createLines - 1;
                // The per-unit discount is rounded to two decimals and the last line takes the
                // remainder, so the lines add up to the item's discount. Example: quantity -3 with
                // discount 10.00 gives three lines of quantity -1, discounts 3.33, 3.33 and 10.00
                // - 6.66 = 3.34.
                var lineDiscount = needsOneLinePerUnit && last
                        ? i.ManualDiscountAmount - rest * (createLines - 1)
                        : rest;

                // Each line gets a new Guid and the next counter value, so lines are numbered 1,
                // 2, 3 and on across all items, whatever Order values the quote used.
                t.Add(new CreateSalesOrderItemModelUpdate
                {
                    Uuid = Optional.ToOptional(Guid.NewGuid()),
                    Order = Optional.ToOptional(++order),
                    Quantity = needsOneLinePerUnit ? Math.Sign(i.Quantity) : i.Quantity,
                    Location = i.Location != null ? Optional.ToOptional(i.Location) : null!,
                    Price = i.Price,
                    ManualDiscountAmount = lineDiscount,
                    IsPriceChangedManually = Optional.ToOptional(i.IsPriceChangedManually),
                    FixedPriceGroup = i.FixedPriceGroup != null ? Optional.ToOptional(i.FixedPriceGroup) : null!,
                    ContraAccountSettings = i.ContraAccountSettings != null ? Optional.ToOptional(i.ContraAccountSettings) : null!,
                    FinancialData = i.FinancialData,
                    IsFinancialDataChangedManually = Optional.ToOptional(i.IsFinancialDataChangedManually),
                    InventoryItemData = i.InventoryItemData,
                    CauseReference = string.IsNullOrWhiteSpace(i.CauseReference) ? null : Optional.ToOptional(i.CauseReference),
                    IsExemptVat = Optional.ToOptional(i.IsExemptVat),
                    PublicNoteSource = string.IsNullOrWhiteSpace(i.PublicNoteSource) ? null : Optional.ToOptional(i.PublicNoteSource),
                    InternalNoteSource = string.IsNullOrWhiteSpace(i.InternalNoteSource) ? null : Optional.ToOptional(i.InternalNoteSource),
                    RelatedItem = i.RelatedItem != null ? Optional.ToOptional(i.RelatedItem) : null!,
                });
            }
        }

        // SalesOrderTypeId is set only when the quote's type has an id, and UniqueId is a new Guid
        // on every call.
        var command = new CreateSalesOrderCommand
        {
            SalesOrderTypeId = quote.Type?.Id is int typeId ? Optional.ToOptional(typeId) : null,
            OrganizationalUnitId = Optional.ToOptional(quote.OrganizationalUnitId),
            UniqueId = Optional.ToOptional(Guid.NewGuid()),
            // The quote the sales order derives from.
            SalesOrderQuoteId = Optional.ToOptional(quote.Id),
            ModelUpdates = t,
        };

        var res = await clients.Resolve<ISalesOrderApiServiceAsyncClient>().CreateSalesOrderAsync(command);
        var payload = res.UnwrapValue();

        // Success alone is not enough: the payload must also hold a sales order, else the result
        // code is reported in the exception.
        if (payload.Code is not CreateSalesOrderResultCode.Success || payload.SalesOrder is not { } salesOrder)
        {
            throw new InvalidOperationException(Texts.LF("Sapera oprettede ikke ordren: {0}", payload.Code));
        }

        return salesOrder.Id;
    });
}
