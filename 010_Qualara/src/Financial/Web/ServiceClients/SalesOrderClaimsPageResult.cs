/*
 * Carries one page of sales order claims plus an optional count of entries across all pages.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderClaimsPageResult : IPageResult<SalesOrderClaim> {
	public IList<SalesOrderClaim> Entries {
		get;
		set;
	}
	public int? OverallEntryCount {
		get;
		set;
	}

	/// <summary>
	/// Entries starts empty, so a page with no claims is an empty list rather than null.
	/// </summary>
	public SalesOrderClaimsPageResult() {
		Entries = new List<SalesOrderClaim>();
	}
}
