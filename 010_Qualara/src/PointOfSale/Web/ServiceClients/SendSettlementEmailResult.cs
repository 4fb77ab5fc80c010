/*
 * The outcome of a settlement report email: a code and optional error text.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SendSettlementEmailResult {
        public SendSettlementReportEmailResultCode Code { get; set; }
        public string ErrorMessage { get; set; }
    }
}
