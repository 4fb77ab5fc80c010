/*
 * Assistant proposal for an invoice payment: actor, amount and remaining amount, invoice
 * identifier, description, target draft, organizational unit and a purchase flag.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class AssistantInvoicePaymentProposal : IAssistantProposal
{
    public int ActorId { get; set; }

    public required string ActorName { get; set; }

    public decimal Amount { get; set; }

    public required string Description { get; set; }

    public int DraftId { get; set; }

    public required string DraftName { get; set; }

    public required string InvoiceIdentifier { get; set; }

    public bool IsPurchase { get; set; }

    public AssistantProposalKind Kind { get; set; }

    public int OrganizationalUnitId { get; set; }

    /// <summary>
    /// Stored separately from Amount; nothing in this class relates the two.
    /// </summary>
    public decimal RemainingAmount { get; set; }
}
