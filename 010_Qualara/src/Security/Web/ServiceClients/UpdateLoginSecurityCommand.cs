/*
 * Command whose only input is the required LoginSecurityKind value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class UpdateLoginSecurityCommand
        : ICommand
    {
        public required LoginSecurityKind Kind { get; set; }
    }
}
