/*
 * Links an invoice to an accounting draft flow, recording the flow kind and relation state;
 * DraftFlowId, Kind and State are required, while Invoice holds the back-reference alongside
 * InvoiceId.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("InvoiceAccountingFlowRelation Id={Id}")]
public class InvoiceAccountingFlowRelation
{
	public DateTimeOffset CreatedAt { get; set; }

	public required int DraftFlowId { get; set; }

	public int Id { get; set; }

	public Invoice Invoice { get; set; } = default!;

	public int InvoiceId { get; set; }

	public required InvoiceAccountingFlowKind Kind { get; set; }

	public required AccountingDraftFlowRelationState State { get; set; }

	public DateTimeOffset UpdatedAt { get; set; }
}
