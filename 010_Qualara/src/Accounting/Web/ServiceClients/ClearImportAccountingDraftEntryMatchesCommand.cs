/*
 * Command bound to one draft through the required DraftId. The three id lists are wrapped in
 * Optional, so a caller may leave any of them unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ClearImportAccountingDraftEntryMatchesCommand : ICommand
    {
        public Optional<IReadOnlyList<int>> DraftEntryIds { get; set; }
        public required int DraftId { get; set; }
        public Optional<IReadOnlyList<int>> FinancialEntryIds { get; set; }
        public Optional<IReadOnlyList<int>> ImportDraftEntryIds { get; set; }
    }
}
