/*
 * Command naming one draft entry by its required EntryId to unlock for editing.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class UnlockDraftEntryEditingCommand : ICommand
{
    public required int EntryId { get; set; }
}
