/*
 * Names the draft by a required id and, through Optional, can also carry a list of appendix
 * numbers whose entries are removed.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveDraftEntriesFromDraftCommand : ICommand
{
    public Optional<List<int>> AppendixNumbers { get; set; }
    public required int DraftId { get; set; }
}
