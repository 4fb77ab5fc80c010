/*
 * Request for appendix number ranges in a draft, where both Count and DraftId are required.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAppendixNumberRangesForDraftRequest : IRequest
{
    public required int Count { get; set; }

    public required int DraftId { get; set; }
}
