/*
 * Command that adds a read-only list of entry sources to the one draft named by DraftId.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateDraftEntriesCommand : ICommand
    {
        public required int DraftId { get; set; }
        public required IReadOnlyList<DraftEntryCreateSource> Entries { get; set; }
    }
}
