/*
 * Filter for invoice attachments, limited to an optional list of invoice ids.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceAttachmentFilter
{
	public Optional<List<int>> InvoiceIds { get; set; } = default!;
}
