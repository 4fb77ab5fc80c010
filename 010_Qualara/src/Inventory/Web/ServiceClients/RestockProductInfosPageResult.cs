using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a response model containing a page of products and
	/// their related data for possible further processing for a restock draft feature.
	/// </summary>
	public class RestockProductInfosPageResult : IPageResult<RestockProductInfo> {
		/// <summary>
		/// Gets or sets the list of entries.
		/// </summary>
		public IList<RestockProductInfo> Entries { get; set; }

		/// <summary>
		/// Gets or sets the number of overall entries or <c>null</c> if this information is not requested or calculated.
		/// </summary>
		public int? OverallEntryCount { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RestockProductInfosPageResult" /> class.
		/// </summary>
		public RestockProductInfosPageResult() {
			// Start with an empty page so a query that matches nothing gives zero entries rather
			// than null. OverallEntryCount stays null unless it is set, so an empty list here does
			// not mean the total is zero.
			Entries = new List<RestockProductInfo>();
		}
	}
}
