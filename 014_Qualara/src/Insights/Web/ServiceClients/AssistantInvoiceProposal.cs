/*
 * Assistant proposal for a customer invoice: customer actor id, identification and name, item
 * lines, an optional remark and a total.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class AssistantInvoiceProposal : IAssistantProposal
{
    public AssistantInvoiceProposal()
    {
        // Items starts empty; Total is a stored value, not summed from the items here.
        Items = new List<AssistantInvoiceProposalItem>();
    }

    public int CustomerActorId { get; set; }

    public required string CustomerIdentification { get; set; }

    public required string CustomerName { get; set; }

    public List<AssistantInvoiceProposalItem> Items { get; set; }

    public AssistantProposalKind Kind { get; set; }

    public string? Remark { get; set; }

    public decimal Total { get; set; }
}
