/*
 * Request for sales-item financial data, keyed by a required read-only list of keys.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesItemsFinancialDataRequest : IRequest
{
	public required IReadOnlyList<SalesItemFinancialDataKey> Keys { get; set; }
}
