/*
 * Command to process entries from an import draft into a target accounting draft, filtered by
 * Filter and optionally narrowed by entry ids, account number and organizational unit; it returns
 * no result value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ProcessImportAccountingDraftEntriesCommand :
        ICommand,
        IRequest
    {
        public Optional<int> AccountNumber { get; set; }
        public required int DraftId { get; set; }
        public Optional<IList<int>> EntryIds { get; set; }
        public required ImportAccountingDraftEntriesFilter Filter { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required int TargetAccountingDraftId { get; set; }
    }
}
