/*
 * Request for instances eligible to be marked serviced, across a required read-only list of sales
 * order ids.
 */
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderInstancesEligibleToBeMarkedServicedRequest : IRequest
{
    public required IReadOnlyList<int> SalesOrderIds { get; set; }
}
