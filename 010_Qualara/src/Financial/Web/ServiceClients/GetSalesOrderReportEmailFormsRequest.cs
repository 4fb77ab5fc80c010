/*
 * Batch sales order email form request with a required read-only list of entity ids and one
 * optional LevelId for the request.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderReportEmailFormsRequest : IRequest
{
    public required IReadOnlyList<int> EntityIds { get; set; }

    public Optional<LevelId> LevelId { get; set; }
}
