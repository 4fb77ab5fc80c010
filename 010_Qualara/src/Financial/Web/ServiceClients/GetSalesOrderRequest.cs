/*
 * Requests one sales order by its required id; which properties to load is optional here, unlike
 * in the by-ids request.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderRequest : IRequest
{
    public required int Id { get; set; }

    public Optional<SalesOrderProperties> PropertiesToLoad { get; set; }
}
