/*
 * Plural form of the single-appendix booking command: one required draft id and a required list of
 * appendix numbers.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
	public class BookDraftEntriesForAppendixesCommand : Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required IList<int> AppendixNumbers { get; set; }

        public required int DraftId { get; set; }
    }
}
