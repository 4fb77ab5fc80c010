/*
 * Request for an appendix's summed amount, keyed by appendix number and draft Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAppendixSumAmountRequest : IRequest
{
    public required int AppendixNo { get; set; }

    public required int DraftId { get; set; }
}
