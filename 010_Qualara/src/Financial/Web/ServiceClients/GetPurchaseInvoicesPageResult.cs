/*
 * Page result holding the returned invoice entries and a nullable overall count. The constructor
 * starts Entries as an empty list rather than null.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoicesPageResult : IPageResult<PurchaseInvoicePageEntry>
{
	public IList<PurchaseInvoicePageEntry> Entries { get; set; }

	public int? OverallEntryCount { get; set; }

	public GetPurchaseInvoicesPageResult()
	{
		Entries = new List<PurchaseInvoicePageEntry>();
	}
}
