/*
 * Assistant proposal to settle unsettled customer amounts: a required mode, actor ids, customer
 * lines and their count, and the total unsettled amount.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class AssistantAutoSettlementProposal : IAssistantProposal
{
    public AssistantAutoSettlementProposal()
    {
        // Both lists start empty; CustomerCount is a separate stored value and is not derived from
        // Customers here.
        ActorIds = new List<int>();
        Customers = new List<UnsettledCustomerLine>();
    }

    public List<int> ActorIds { get; set; }

    public int CustomerCount { get; set; }

    public List<UnsettledCustomerLine> Customers { get; set; }

    public AssistantProposalKind Kind { get; set; }

    public required AssistantAutoSettlementMode Mode { get; set; }

    public decimal TotalUnsettledAmount { get; set; }
}
