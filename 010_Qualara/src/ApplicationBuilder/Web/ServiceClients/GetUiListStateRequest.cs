/*
 * Fetches one UI list state by Id; Id is required, so every initializer must set it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetUiListStateRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
