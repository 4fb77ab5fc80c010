/*
 * Command that deletes one imported draft entry, given by EntryId, and declares no result.
 */
using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteImportDraftEntryRemovedFromBankCommand : ICommand
{
    public required int EntryId { get; set; }
}
