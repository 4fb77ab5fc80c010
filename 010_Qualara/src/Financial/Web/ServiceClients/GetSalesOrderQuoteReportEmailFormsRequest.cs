/*
 * Batch form of the single-quote email form request: a required read-only list of entity ids plus
 * one optional LevelId for the whole request.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderQuoteReportEmailFormsRequest : IRequest
{
    public required IReadOnlyList<int> EntityIds { get; set; }

    public Optional<LevelId> LevelId { get; set; }
}
