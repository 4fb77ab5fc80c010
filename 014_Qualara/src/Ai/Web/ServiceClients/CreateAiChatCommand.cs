/*
 * Command to create an AI chat of the type named by ChatTypeSystemName.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Ai.Web.ServiceClients;

public class CreateAiChatCommand : ICommand
{
    public required string ChatTypeSystemName { get; set; }
}
