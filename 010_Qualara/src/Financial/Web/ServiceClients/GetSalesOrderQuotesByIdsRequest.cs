/*
 * Request naming a required read-only list of quote ids to fetch in one call.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderQuotesByIdsRequest : IRequest
{
    public required IReadOnlyList<int> Ids { get; set; }
}
