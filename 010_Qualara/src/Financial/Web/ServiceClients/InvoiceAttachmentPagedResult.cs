/*
 * One page of attachment entries; Entries starts empty and OverallEntryCount is null unless
 * filled.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceAttachmentPagedResult : IPageResult<InvoiceAttachmentPageEntry>
{
	public IList<InvoiceAttachmentPageEntry> Entries { get; set; } = new List<InvoiceAttachmentPageEntry>();

	public int? OverallEntryCount { get; set; } = default!;
}
