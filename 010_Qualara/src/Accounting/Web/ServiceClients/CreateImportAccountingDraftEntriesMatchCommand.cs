/*
 * Command pairing import draft entry ids with matched draft entry ids and matched financial entry
 * ids, with each list wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateImportAccountingDraftEntriesMatchCommand : ICommand
    {
        public Optional<IList<int>> ImportDraftEntryIds { get; set; }
        public Optional<IList<int>> MatchedDraftEntryIds { get; set; }
        public Optional<IList<int>> MatchedFinancialEntryIds { get; set; }
    }
}
