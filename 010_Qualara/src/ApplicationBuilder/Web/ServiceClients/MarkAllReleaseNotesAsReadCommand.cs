/*
 * Command with no fields whose result type is Unit, so callers get completion back but no data
 * value.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class MarkAllReleaseNotesAsReadCommand : ICommandWithResult<Unit>
    {
    }
}
