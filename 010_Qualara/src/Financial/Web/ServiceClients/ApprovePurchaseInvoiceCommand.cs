/*
 * Command on an approval request given by a required id, with an Optional comment and an Optional
 * sales order id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ApprovePurchaseInvoiceCommand : ICommand, IRequest
    {
        public required int ApprovalRequestId { get; set; }
        /// <summary>
        /// The inner string is nullable too, so the wrapper can hold null.
        /// </summary>
        public Optional<string?> Comment { get; set; }
        public Optional<int> SalesOrderId { get; set; }
    }

}
