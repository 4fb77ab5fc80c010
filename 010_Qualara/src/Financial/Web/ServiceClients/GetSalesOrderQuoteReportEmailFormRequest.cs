/*
 * Request parameters for one sales order quote report email form: a required source entity id and
 * an optional level.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderQuoteReportEmailFormRequest : IRequest
{
    public Optional<LevelId> LevelId { get; set; }

    public required int SourceEntityId { get; set; }
}
