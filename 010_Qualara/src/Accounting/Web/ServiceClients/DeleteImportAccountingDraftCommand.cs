/*
 * Command that deletes one imported accounting draft by entity id; its Unit result carries no
 * value, only completion.
 */
using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteImportAccountingDraftCommand : ICommandWithResult<Unit>
{
    public required int EntityId { get; set; }
}
