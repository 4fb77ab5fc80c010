/*
 * Result holding a read-only list of quote attachments. Nothing initializes it, so it stays null
 * until set.
 */
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetSalesOrderQuoteAttachmentsResult
	{
		public IReadOnlyList<SalesOrderQuoteAttachment> Attachments { get; set; }
	}
}
