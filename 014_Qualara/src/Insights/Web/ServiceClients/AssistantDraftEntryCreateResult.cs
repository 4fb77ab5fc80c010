/*
 * Create result for assistant draft entries: the draft id, the required list of entry ids and the
 * Kind.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class AssistantDraftEntryCreateResult : IAssistantCreateResult
{
    public required List<int> DraftEntryIds { get; set; }

    public int DraftId { get; set; }

    public AssistantCreateResultKind Kind { get; set; }
}
