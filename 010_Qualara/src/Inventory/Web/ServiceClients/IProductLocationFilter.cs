/*
 * Read-write set of product-location filter criteria, each held in an Optional wrapper; three take
 * lists (excluded ids, OU ids, priority kinds) and three take text patterns.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients {
	public interface IProductLocationFilter {
		Optional<int> CurrentOrganizationalUnitId { get; set; }
		Optional<string> DisplayNamePattern { get; set; }
		Optional<IList<int>> ExcludedIds { get; set; }
		Optional<string> NotePattern { get; set; }
		Optional<IList<int>> OrganizationalUnitIds { get; set; }
		Optional<IList<ProductLocationPriorityKind>> PriorityKinds { get; set; }
		Optional<string> SearchPattern { get; set; }
		/// <summary>
		/// The only criterion typed as a whole StockItem rather than an id, list or pattern.
		/// </summary>
		Optional<StockItem> StockItemAvailableIn { get; set; }
	}
}
