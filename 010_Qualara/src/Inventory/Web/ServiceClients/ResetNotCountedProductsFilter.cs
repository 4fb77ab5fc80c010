/*
 * A filter whose every criterion is wrapped in Optional: product, variant, identifier and serial
 * number; lists of units, categories, locations and main suppliers; a nullable-int count range;
 * explicit rows to include or exclude; and a sort-by-location flag.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;


namespace Qualara.Inventory.Web.ServiceClients
{
	public class ResetNotCountedProductsFilter
	{
		public Optional<Range<int?>> CountFilter { get; set; }
		public Optional<IList<ResetRow>> ExcludeRows { get; set; }
		public Optional<IList<ResetRow>> IncludeRows { get; set; }
		public Optional<IReadOnlyList<int>> MainSupplierActorIds { get; set; }
		public Optional<IList<int>> OrganizationalUnitIds { get; set; }
		public Optional<IList<int>> ProductCategoryIds { get; set; }
		public Optional<int> ProductId { get; set; }
		public Optional<string> ProductIdentifier { get; set; }
		public Optional<IList<int>> ProductLocationIds { get; set; }
		public Optional<int> ProductVariantId { get; set; }
		public Optional<SerialNumberFilter> SerialNumber { get; set; }
		public Optional<bool> SortByProductLocation { get; set; }

	}
}
