/*
 * Request to discard one dispatch, identified only by its id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardDispatchCommand : ICommand
{
    public required int DispatchId { get; set; }
}
