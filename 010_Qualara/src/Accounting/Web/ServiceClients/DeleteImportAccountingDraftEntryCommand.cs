/*
 * Command that deletes one imported accounting draft entry by entity id; its Unit result carries
 * no value, only completion.
 */
using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteImportAccountingDraftEntryCommand : ICommandWithResult<Unit>
{
    public required int EntityId { get; set; }
}
