/*
 * Assistant proposal for a draft entry: date, required description, target draft by id and
 * required name, and a list of lines.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class AssistantDraftEntryProposal : IAssistantProposal
{
    public AssistantDraftEntryProposal()
    {
        // Lines starts as an empty list on a new proposal.
        Lines = new List<AssistantDraftEntryProposalLine>();
    }

    public DateTimeOffset Date { get; set; }

    public required string Description { get; set; }

    public int DraftId { get; set; }

    public required string DraftName { get; set; }

    public AssistantProposalKind Kind { get; set; }

    public List<AssistantDraftEntryProposalLine> Lines { get; set; }
}
