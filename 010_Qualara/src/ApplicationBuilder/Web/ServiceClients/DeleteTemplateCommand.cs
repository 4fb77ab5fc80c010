/*
 * Deletion command for a template by required TemplateId; it declares Unit as its result, unlike
 * the deletions typed with DeleteResultCode.
 */
#nullable enable
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class DeleteTemplateCommand : ICommandWithResult<Unit>
    {
        public required int TemplateId { get; set; }
    }
}
