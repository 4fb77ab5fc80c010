/*
 * Request for one sales order by its required numeric identifier.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderByNumericIdentifierRequest : IRequest
{
	public required int SalesOrderNumericIdentifier { get; set; }
}
