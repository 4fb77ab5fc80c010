/*
 * Command for one user, identified by the required UserId, with Unit as its declared result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class ResetFailedPasswordAttemptsCommand
        : ICommandWithResult<Unit>
    {
        public required int UserId { get; set; }
    }
}
