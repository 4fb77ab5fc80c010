/*
 * Request for a sales order by a required identifier string, with an Optional selection of
 * properties to load.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderByIdentifierRequest : IRequest
{
	public Optional<SalesOrderProperties> PropertiesToLoad { get; set; }
	public required string SalesOrderIdentifier { get; set; }
}
