/*
 * Command addressing one purchase invoice item by Guid rather than an int id; the delivery date
 * and quantity are wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddPurchaseInvoiceItemToStockCommand : ICommand, IRequest
    {
        public Optional<DateTimeOffset> DeliveryDate { get; set; }
        public required Guid ItemUuid { get; set; }
        public Optional<decimal> Quantity { get; set; }
    }
}
