/*
 * One row of a paged attachment listing; InvoiceId and SalesOrderId are both nullable, and the row
 * carries a Kind value, creation data, export state and the same email and removability flags as
 * InvoiceAttachment.
 */
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceAttachmentPageEntry
{
	public DateTimeOffset CreatedAt { get; set; }

	public int CreatedBy { get; set; } = default!;

	public AttachmentExportToEconomicStateKind ExportToEconomicStateKind { get; set; }

	public string FileName { get; set; }

	public string FinancialAttachmentTypeDisplayName { get; set; }

	public int? FinancialAttachmentTypeId { get; set; }

	public int Id { get; set; }

	public int? InvoiceId { get; set; } = default!;

	public bool IsIncludeInEmailSupported { get; set; }

	public bool IsNotRemovable { get; set; }

	public InvoiceAttachmentPageEntryKind Kind { get; set; }

	public int MediaItemId { get; set; }

	public string MimeType { get; set; }

	public int? SalesOrderId { get; set; } = default!;

	public bool ShouldBeIncludedInEmail { get; set; }

	public string Title { get; set; }
}
