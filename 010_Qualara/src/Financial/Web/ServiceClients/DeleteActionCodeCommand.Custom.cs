/*
 * Request to delete an action code by id, returning a DeleteActionCodeResult.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteActionCodeCommand : ICommandWithResult<DeleteActionCodeResult>
{
    public required int ActionCodeId { get; set; }
}
