using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a sales price change set.
	/// </summary>
	public class SalesPriceChangeSet {
		/// <summary>
		/// Gets or sets the currently set sales price type identifier.
		/// If it is not set - no changes for it will break the invariant: main (non-variant) product instance must have a mark of current sales price type.
		/// </summary>
		public Optional<int> CurrentSalesPriceTypeId { get; set; }

		/// <summary>
		/// Organizational unit identifier.
		/// If not passed that OU must be constraint empty.
		/// </summary>
		public Optional<int> OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets sales price type identifiers to clear.
		/// </summary>
		public Optional<IList<int>> SalesPriceTypeIdsToClear { get; set; }

		/// <summary>
		/// Gets or sets sales price type models to set
		/// </summary>
		public Optional<IList<SetSalePriceModel>> SetSalesPriceModels { get; set; }
	}
}
