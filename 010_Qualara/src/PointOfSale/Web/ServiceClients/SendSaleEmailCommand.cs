/*
 * Asks for a sale to be emailed using a given report. Both ids are required, and the result type
 * is SendSaleEmailResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SendSaleEmailCommand : ICommandWithResult<SendSaleEmailResult> {
        public required int ReportId { get; set; }
        public required int SaleId { get; set; }
    }
}
