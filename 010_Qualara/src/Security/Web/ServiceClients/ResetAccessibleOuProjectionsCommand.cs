/*
 * Parameterless command whose declared result type is Unit; the type itself is the whole request.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class ResetAccessibleOuProjectionsCommand
        : ICommandWithResult<Unit>
    {
    }
}
