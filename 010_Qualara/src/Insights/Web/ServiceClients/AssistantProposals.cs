/*
 * Defines the data an assistant chat step carries. Each *Proposal class describes a document,
 * payment, entry or settlement the assistant suggests. Each *CreateResult class reports what was
 * created through its Kind and, in most cases, the id of the new record. Proposals implement
 * IAssistantProposal and results implement IAssistantCreateResult, so AssistantChatStepModel can
 * hold one of each without knowing the concrete type. The classes hold data only: no code here
 * derives totals, checks lines or links a proposal to its result. Every list on a proposal class
 * is set to an empty list by its constructor.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Insights.Web.ServiceClients;

// AssistantAutoSettlementMode, AssistantCreateResultKind and IAssistantCreateResult: the server schema
// (QualaraInsightsApiSchema.cs) defines them, with its numbers; the repeats that stood here are dropped.

public class AssistantAutoSettlementCreateResult
    : IAssistantCreateResult
{
    /// <summary>
    /// Kind is this result's only member, so it names no created record. Nothing here sets Kind, so
    /// it holds the enum's zero value until it is assigned.
    /// </summary>
    public AssistantCreateResultKind Kind { get; set; }
}

/// <summary>
/// Unlike the document proposals, this one covers many customers at once: a customer count and a
/// total sit beside the optional per-customer lines.
/// </summary>
public class AssistantAutoSettlementProposal
    : IAssistantProposal
{
    public List<int> ActorIds { get; set; }
    public int CustomerCount { get; set; }
    /// <summary>
    /// Customers is declared nullable, but the constructor sets it to an empty list, so it is null
    /// only if null is assigned later. CustomerCount and TotalUnsettledAmount are stored on their
    /// own and not computed from Customers, so changing one side alone lets them disagree.
    /// </summary>
    public List<UnsettledCustomerLine>? Customers { get; set; }
    /// <summary>
    /// Because Mode is required, every object initializer must set it; the constructor does not.
    /// </summary>
    public required AssistantAutoSettlementMode Mode { get; set; }
    public decimal TotalUnsettledAmount { get; set; }
    public AssistantProposalKind Kind { get; set; }

    public AssistantAutoSettlementProposal()
    {
        ActorIds = [];
        Customers = [];
    }
}

public class AssistantDraftEntryCreateResult
    : IAssistantCreateResult
{
    /// <summary>
    /// DraftEntryIds is required and has no default, so whoever creates the result must supply the
    /// list; unlike the proposal lists, it is not preset to empty.
    /// </summary>
    public required List<int> DraftEntryIds { get; set; }
    public int DraftId { get; set; }
    public AssistantCreateResultKind Kind { get; set; }
}

public class AssistantDraftEntryProposal
    : IAssistantProposal
{
    public DateTimeOffset Date { get; set; }
    public required string Description { get; set; }
    public int DraftId { get; set; }
    public required string DraftName { get; set; }
    public AssistantProposalKind Kind { get; set; }
    /// <summary>
    /// Lines starts empty; each line names an account and can also name a contra account.
    /// </summary>
    public List<AssistantDraftEntryProposalLine> Lines { get; set; }

    public AssistantDraftEntryProposal()
    {
        Lines = [];
    }
}

public class AssistantDraftEntryProposalLine
{
    public int AccountId { get; set; }
    public required string AccountName { get; set; }
    public int AccountNumber { get; set; }
    public decimal Amount { get; set; }
    /// <summary>
    /// The three contra account fields are nullable and set independently, so a line may carry
    /// none, some or all of them, and readers should check each one.
    /// </summary>
    public int? ContraAccountId { get; set; }
    public string? ContraAccountName { get; set; }
    public int? ContraAccountNumber { get; set; }
    public bool IsDebit { get; set; }
}

public class AssistantInvoiceCreateResult
    : IAssistantCreateResult
{
    public int InvoiceId { get; set; }
    public AssistantCreateResultKind Kind { get; set; }
}

/// <summary>
/// This proposal has no item list. Amount and RemainingAmount are separate stored values, and
/// neither is derived here.
/// </summary>
public class AssistantInvoicePaymentProposal
    : IAssistantProposal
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
    public decimal RemainingAmount { get; set; }
}

public class AssistantInvoiceProposal
    : IAssistantProposal
{
    public int CustomerActorId { get; set; }
    public required string CustomerIdentification { get; set; }
    public required string CustomerName { get; set; }
    /// <summary>
    /// Total is not recomputed when Items changes; both are carried exactly as they were set.
    /// </summary>
    public List<AssistantInvoiceProposalItem> Items { get; set; }
    public AssistantProposalKind Kind { get; set; }
    public string? Remark { get; set; }
    public decimal Total { get; set; }

    public AssistantInvoiceProposal()
    {
        Items = [];
    }
}

public class AssistantInvoiceProposalItem
{
    /// <summary>
    /// DiscountPercent exists on invoice, quote and sales order items but not on purchase invoice
    /// or purchase order items, so code that copies items between these types must drop it or
    /// supply it.
    /// </summary>
    public decimal DiscountPercent { get; set; }
    public required string DisplayName { get; set; }
    public decimal LineTotal { get; set; }
    public int ProductId { get; set; }
    public required string ProductIdentifier { get; set; }
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
}

public class AssistantPurchaseInvoiceCreateResult
    : IAssistantCreateResult
{
    public AssistantCreateResultKind Kind { get; set; }
    public int PurchaseInvoiceId { get; set; }
}

/// <summary>
/// Purchase invoice and purchase order proposals have the same members but are separate types with
/// separate item classes, so a change to one is not picked up by the other.
/// </summary>
public class AssistantPurchaseInvoiceProposal
    : IAssistantProposal
{
    public List<AssistantPurchaseInvoiceProposalItem> Items { get; set; }
    public AssistantProposalKind Kind { get; set; }
    public string? Remark { get; set; }
    public int SupplierActorId { get; set; }
    public required string SupplierIdentification { get; set; }
    public required string SupplierName { get; set; }
    public decimal Total { get; set; }

    public AssistantPurchaseInvoiceProposal()
    {
        Items = [];
    }
}

public class AssistantPurchaseInvoiceProposalItem
{
    public required string DisplayName { get; set; }
    public decimal LineTotal { get; set; }
    public int ProductId { get; set; }
    public required string ProductIdentifier { get; set; }
    /// <summary>
    /// Quantity is a decimal, so fractional quantities fit. LineTotal is stored beside Quantity and
    /// UnitPrice rather than computed from them.
    /// </summary>
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
}

public class AssistantPurchaseOrderCreateResult
    : IAssistantCreateResult
{
    public AssistantCreateResultKind Kind { get; set; }
    public int PurchaseOrderId { get; set; }
}

public class AssistantPurchaseOrderProposal
    : IAssistantProposal
{
    public List<AssistantPurchaseOrderProposalItem> Items { get; set; }
    public AssistantProposalKind Kind { get; set; }
    public string? Remark { get; set; }
    public int SupplierActorId { get; set; }
    public required string SupplierIdentification { get; set; }
    public required string SupplierName { get; set; }
    public decimal Total { get; set; }

    public AssistantPurchaseOrderProposal()
    {
        Items = [];
    }
}

public class AssistantPurchaseOrderProposalItem
{
    public required string DisplayName { get; set; }
    public decimal LineTotal { get; set; }
    public int ProductId { get; set; }
    public required string ProductIdentifier { get; set; }
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
}

public class AssistantQuoteCreateResult
    : IAssistantCreateResult
{
    public AssistantCreateResultKind Kind { get; set; }
    public int QuoteId { get; set; }
}

/// <summary>
/// This has the same members as the invoice and sales order proposals; only the item type differs.
/// </summary>
public class AssistantQuoteProposal
    : IAssistantProposal
{
    public int CustomerActorId { get; set; }
    public required string CustomerIdentification { get; set; }
    public required string CustomerName { get; set; }
    public List<AssistantQuoteProposalItem> Items { get; set; }
    public AssistantProposalKind Kind { get; set; }
    public string? Remark { get; set; }
    public decimal Total { get; set; }

    public AssistantQuoteProposal()
    {
        Items = [];
    }
}

public class AssistantQuoteProposalItem
{
    public decimal DiscountPercent { get; set; }
    public required string DisplayName { get; set; }
    public decimal LineTotal { get; set; }
    public int ProductId { get; set; }
    public required string ProductIdentifier { get; set; }
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
}

/// <summary>
/// Like the other document results, this pairs Kind with the id of the single record that was
/// created.
/// </summary>
public class AssistantSalesOrderCreateResult
    : IAssistantCreateResult
{
    public AssistantCreateResultKind Kind { get; set; }
    public int SalesOrderId { get; set; }
}

public class AssistantSalesOrderProposal
    : IAssistantProposal
{
    public int CustomerActorId { get; set; }
    public required string CustomerIdentification { get; set; }
    public required string CustomerName { get; set; }
    public List<AssistantSalesOrderProposalItem> Items { get; set; }
    public AssistantProposalKind Kind { get; set; }
    public string? Remark { get; set; }
    public decimal Total { get; set; }

    public AssistantSalesOrderProposal()
    {
        Items = [];
    }
}

public class AssistantSalesOrderProposalItem
{
    public decimal DiscountPercent { get; set; }
    public required string DisplayName { get; set; }
    public decimal LineTotal { get; set; }
    public int ProductId { get; set; }
    public required string ProductIdentifier { get; set; }
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
}
