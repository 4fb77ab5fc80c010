/*
 * Asks for a settlement report to be emailed. SettlementId is required, and the result is
 * SendSettlementEmailResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SendSettlementReportEmailCommand : ICommandWithResult<SendSettlementEmailResult> {
        public required int SettlementId { get; set; }
    }
}
