/*
 * Fetches the appendixes generated by one draft source flow, given by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDraftSourceFlowGeneratedAppendixesRequest : IRequest
    {
        public required int DraftSourceFlowId { get; set; }
    }
}
