/*
 * The outcome of emailing a sale: a success flag and a result code. The two are set independently.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SendSaleEmailResult {
        public bool IsSuccess { get; set; }
        public SendSaleEmailResultCode ResultCode { get; set; }
    }
}
