/*
 * Describes a file attached to a sales order: the media item holding it, its file name, MIME type,
 * optional title and type, audit info and two flags for inclusion in emails.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderAttachment Id={Id}")]
public class SalesOrderAttachment {
	public ModificationInfo CreatedInfo {
		get;
		set;
	}
	public string FileName {
		get;
		set;
	}
	/// <summary>
	/// The type object and FinancialAttachmentTypeId are set separately, and nothing here keeps
	/// them in agreement.
	/// </summary>
	public FinancialAttachmentType FinancialAttachmentType {
		get;
		set;
	}
	public int? FinancialAttachmentTypeId {
		get;
		set;
	}
	public int Id {
		get;
		set;
	}

	public int MediaItemId {
		get;
		set;
	}

	public string MimeType {
		get;
		set;
	}
	public int SalesOrderId {
		get;
		set;
	}

	public bool ShouldBeIncludedInEmail {
		get;
		set;
	}

	public bool ShouldBeIncludedInInvoiceEmail {
		get;
		set;
	}
	public string? Title {
		get;
		set;
	} = null!;
	public ModificationInfo UpdatedInfo {
		get;
		set;
	}
}
