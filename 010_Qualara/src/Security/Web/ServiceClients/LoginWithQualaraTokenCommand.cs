/*
 * Has no members, so the command type alone asks for a Qualara token login.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Commands;

public class LoginWithQualaraTokenCommand : ICommand
{
}
