/*
 * Deletion command for one menu layout, named by a required MenuLayoutId, whose declared result is
 * a DeleteResultCode rather than Unit.
 */
#nullable enable
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class DeleteMenuLayoutCommand : ICommandWithResult<DeleteResultCode>
    {
        public required int MenuLayoutId { get; set; }
    }
}
