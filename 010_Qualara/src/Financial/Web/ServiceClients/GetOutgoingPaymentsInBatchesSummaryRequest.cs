/*
 * Request that carries a required read-only list of batch ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetOutgoingPaymentsInBatchesSummaryRequest : IRequest
{
    public required IReadOnlyList<int> BatchIds { get; set; }
}
