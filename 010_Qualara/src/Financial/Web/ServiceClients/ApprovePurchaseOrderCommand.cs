/*
 * Command naming one purchase order by a required id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ApprovePurchaseOrderCommand : ICommand, IRequest
    {
        public required int PurchaseOrderId { get; set; }
    }
}
