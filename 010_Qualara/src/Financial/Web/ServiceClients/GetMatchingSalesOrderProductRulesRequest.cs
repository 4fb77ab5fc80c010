/*
 * Request that pairs required product ids and a sales order type id with an optional task type id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetMatchingSalesOrderProductRulesRequest : IRequest
{
    public required IList<int> ProductIds { get; set; }
    public required int SalesOrderTypeId { get; set; }
    public Optional<int> TaskTypeId { get; set; }
}
