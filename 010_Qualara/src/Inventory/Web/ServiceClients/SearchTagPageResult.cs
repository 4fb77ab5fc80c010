using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents tag page.
	/// </summary>
	public class SearchTagPageResult : IPageResult<SearchTag> {
		/// <summary>
		/// Gets or sets the list of entries.
		/// </summary>
		public IList<SearchTag> Entries { get; set; }

		/// <summary>
		/// Gets or sets the number of overall entries or <c>null</c> if this information is not requested or calculated.
		/// </summary>
		public int? OverallEntryCount { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SearchTagPageResult"/> class.
		/// </summary>
		public SearchTagPageResult() {
			// Start with an empty page so a search with no matching tags gives zero entries rather
			// than null. OverallEntryCount stays null unless it is calculated.
			Entries = new List<SearchTag>();
		}
	}
}
