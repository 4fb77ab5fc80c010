/*
 * Fetches one UI tab container state; the required UiTabContainerStateId must be set in the
 * initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetUiTabContainerStateRequest : IRequest
    {
        public required int UiTabContainerStateId { get; set; }
    }
}
