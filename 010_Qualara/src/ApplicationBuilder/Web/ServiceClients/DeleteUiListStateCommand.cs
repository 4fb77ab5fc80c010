/*
 * Deletion command for a UI list state, keyed by the required UiListStateId, with DeleteResultCode
 * as its declared result type.
 */
#nullable enable
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class DeleteUiListStateCommand : ICommandWithResult<DeleteResultCode>
    {
        public required int UiListStateId { get; set; }
    }
}
