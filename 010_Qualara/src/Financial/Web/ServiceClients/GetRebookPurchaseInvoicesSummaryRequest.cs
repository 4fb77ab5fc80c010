/*
 * Request for a rebook-purchase-invoices summary, keyed by a required bulk Guid value.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetRebookPurchaseInvoicesSummaryRequest: IRequest
	{
		public required Guid BulkGuid { get; set; }
	}
}
