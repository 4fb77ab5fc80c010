/*
 * Command to perform debtor reminders, selecting entries by due-entry references, a filter, or ids
 * to include; all three are Optional and none is required here.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformReminderCommand : ICommandWithResult<PerformReminderResult>
    {
        public Optional<IList<DueEntriesReference>> DueEntries { get; set; }
        public Optional<DueDebtorEntriesFilter> Filter { get; set; }
        public Optional<IReadOnlyList<int>> IdsToInclude { get; set; }
    }
}
