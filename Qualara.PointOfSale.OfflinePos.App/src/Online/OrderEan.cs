/*
 * Decides whether a sales order's invoice can be sent by EAN. It fetches the order's invoice
 * action state through the register session, then asks the customer invoicing whether EAN sending
 * is enabled and whether the paying actor supports it. It returns the invoice id, flagged when the
 * requisition number is blank, or null when any check fails or gives no answer.
 */
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record OrderEanInvoice(int InvoiceId, bool NeedsRequisitionNumber);

public sealed class OrderEan
{
    public OrderEan(RegisterAccess access, CustomerInvoicing invoicing)
    {
        this.access = access;
        this.invoicing = invoicing;
    }

    public async Task<OrderEanInvoice?> InvoiceAsync(int salesOrderId)
    {
        var response = await access.Session.CallAsync(
            async (Qualara.Core.Container.IAppContainer clients) =>
                (await clients.Resolve<ISalesOrderApiServiceAsyncClient>()
                    .GetInvoiceActionsStateAsync(new() { SalesOrderId = salesOrderId }))
                .UnwrapValue(),
            nameof(InvoiceAsync));

        Invoice? invoice;

        if(response?.IsSuccess != true
            || response.State is not { CanCreateEanRequisition: true, Invoice: { } current })
            return null;

        invoice = current;

        if(await invoicing.IsEanSendingEnabledAsync() != true)
            return null;

        // The other payer's actor takes precedence over the customer's, and with neither there is
        // nothing to check.
        if((invoice.OtherPayer?.ActorId ?? invoice.Customer?.ActorId) is not int actor)
            return null;

        return await invoicing.SupportsEanAsync(actor) == true
            ? new OrderEanInvoice(invoice.Id, string.IsNullOrWhiteSpace(invoice.RequisitionNumber))
            : null;
    }

    RegisterAccess access;
    CustomerInvoicing invoicing;
}
