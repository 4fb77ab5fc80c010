/*
 * Command addressing a whole purchase invoice by id, with an Optional delivery date; compare
 * AddPurchaseInvoiceItemToStockCommand.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddPurchaseInvoiceToStockCommand : ICommand, IRequest
    {
        public Optional<DateTimeOffset> DeliveryDate { get; set; }
        public required int PurchaseInvoiceId { get; set; }
    }
}
