using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a command that sets current sales price type for each storage next to given product.
	/// It changes prices if required, removes price marks for all other sales price types (and sales price types
	/// themselves if this price type is calculated (not given as is) and depends on the removed one type)
	/// amount and "mark" is simultaneously removed. For each product there can be
	/// only one current price type.
	/// </summary>
	public class SetCurrentSalesPriceTypeForProductsCommand : ICommandWithResult<List<KeyedResult<int, SetCurrentSalesPriceTypeResult>>>,
		IMayDependOnInputCommand<ProductUpdateResult> {
		/// <summary>
		/// Gets or sets the organizational unit identifier.
		/// </summary>
		/// <value>The organizational unit identifier.</value>
		public Optional<int> OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets the product identifiers.
		/// <br /> The collection should have no duplicates, otherwise business error is returned.
		/// </summary>
		public required List<int> ProductIds { get; set; }

		/// <summary>
		/// Gets or sets the sale price type identifier to be applied.
		/// Pass <c>0</c> in a case if it is unknown or must be computed before (in that case pipelining flag must be true
		/// and <see cref="InstanceIdentifier"/> must be field accordingly).
		/// </summary>
		public required int SalePriceTypeId { get; set; }
	}
}
