/*
 * Command that moves an appendix to a new number, with an optional flag that allows the change
 * when booked entries are already present.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
	public class ChangeAppendixNumberCommand : ICommand
    {
        public Optional<bool> AllowChangeIfBookedEntriesPresented { get; set; }
        public required int AppendixId { get; set; }
        public required int NewAppendixNumber { get; set; }
    }
}
