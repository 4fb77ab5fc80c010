/*
 * Names one draft entry to remove, and its reply type is EntryOperationResult.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveDraftEntryCommand : ICommandWithResult<EntryOperationResult>
{
    public required int EntryId { get; set; }
}
