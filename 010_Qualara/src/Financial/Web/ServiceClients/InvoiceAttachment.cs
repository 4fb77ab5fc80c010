/*
 * A file attached to an invoice, stored as a media item with file name, MIME type and title,
 * optional attachment type, source kind and flags for email inclusion and removability.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("InvoiceAttachment Id={Id}")]
public class InvoiceAttachment
{
	public ModificationInfo CreatedInfo { get; set; }

	public string FileName { get; set; }

	/// <summary>
	/// Both the type object and its id are nullable, so an attachment may have no type.
	/// </summary>
	public FinancialAttachmentType? FinancialAttachmentType { get; set; } = default!;

	public int? FinancialAttachmentTypeId { get; set; }

	public int Id { get; set; }

	public int InvoiceId { get; set; }

	public bool IsIncludeInEmailSupported { get; set; }

	public bool IsNotRemovable { get; set; }

	public int MediaItemId { get; set; }

	public string MimeType { get; set; }

	public bool ShouldBeIncludedInEmail { get; set; }

	public FinancialAttachmentSourceKind SourceKind { get; set; }

	public string Title { get; set; }

	public ModificationInfo UpdatedInfo { get; set; }
}
