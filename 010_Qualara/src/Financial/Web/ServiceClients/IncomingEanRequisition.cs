/*
 * Record of an incoming EAN file for an organizational unit, with optional PDF path, error text,
 * processing time and a link to a purchase invoice.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("IncomingEanRequisition Id={Id}")]
public class IncomingEanRequisition
{
	public ModificationInfo? CreatedInfo { get; set; } = default!;

	public string? Error { get; set; }

	public string FileName { get; set; }

	public int Id { get; set; }

	public int OrganizationalUnitId { get; set; }

	public string? PdfPath { get; set; }

	public DateTimeOffset? ProcessedAt { get; set; } = default!;

	public NullablePurchaseInvoiceReference PurchaseInvoice { get; set; } = default!;
}
