/*
 * Deletion command for a UI tab container state; it implements plain ICommand and declares no
 * result type.
 */
#nullable enable
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class DeleteUiTabContainerStateCommand : ICommand
    {
        public required int UiTabContainerStateId { get; set; }
    }
}
