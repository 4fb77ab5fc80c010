/*
 * Wraps the result code returned for a receipt email.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SendSaleReceiptEmailCommandResult {
        public SendSaleReceiptEmailResultCode ResultCode { get; set; }
    }
}
