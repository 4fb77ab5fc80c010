/*
 * Sends a sale receipt by email. SaleId is required, and the recipient is wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SendSaleReceiptEmailCommand : ICommand {
        public Optional<string> RecipientEmail { get; set; }
        public required int SaleId { get; set; }
    }
}
