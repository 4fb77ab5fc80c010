/*
 * Command that names the targeted accounting draft by AccountingDraftId alone.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ClearAiiaImportAccountingDraftCommand : ICommand
    {
        public required int AccountingDraftId { get; set; }
    }
}
