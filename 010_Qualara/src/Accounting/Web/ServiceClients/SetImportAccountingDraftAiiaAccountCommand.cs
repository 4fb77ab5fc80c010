/*
 * Names the Aiia account by a string id for one import accounting draft, which is named by an int
 * id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class SetImportAccountingDraftAiiaAccountCommand : ICommand
{
    public required string AccountId { get; set; }
    public required int ImportAccountingDraftId { get; set; }
}
