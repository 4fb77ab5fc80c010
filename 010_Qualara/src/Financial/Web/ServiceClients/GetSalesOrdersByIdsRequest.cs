/*
 * Requests several sales orders at once; PropertiesToLoad is required here, while calculated
 * properties stay optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrdersByIdsRequest : IRequest
{
    public Optional<SalesOrderCalculatedProperties> CalculatedPropertiesToLoad { get; set; }

    /// <summary>
    /// A mutable IList, unlike the read-only id list of the quote by-ids request.
    /// </summary>
    public required IList<int> Ids { get; set; }

    public required SalesOrderProperties PropertiesToLoad { get; set; }
}
