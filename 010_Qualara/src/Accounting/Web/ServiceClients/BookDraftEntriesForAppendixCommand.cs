/*
 * Command to book a draft's entries for one appendix number; both values are required.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
	public class BookDraftEntriesForAppendixCommand : Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required int AppendixNo { get; set; }

        public required int DraftId { get; set; }
    }
}
