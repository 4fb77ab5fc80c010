using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Command with no members, so the command type alone carries the request.
/// </summary>
public class StartBillwerkTakeOverCommand : ICommand
{
}
