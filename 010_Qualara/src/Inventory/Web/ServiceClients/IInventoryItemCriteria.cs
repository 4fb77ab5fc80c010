/*
 * Holds item search criteria: a plain string Pattern plus filters wrapped in Optional, so each
 * inclusion flag, the unit id, the kind list or the variant settings can be left unset rather than
 * given a value.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api;

	public interface IInventoryItemCriteria
	{
		Optional<bool> IncludeDisabled { get; set; }
		Optional<bool> IncludeNotAvailable { get; set; }
		Optional<bool> IncludeProductInstances { get; set; }
		Optional<bool> IncludeSoldInstances { get; set; }
		Optional<int> OrganizationalUnitId { get; set; }
		string Pattern { get; set; }
		Optional<System.Collections.Generic.IList<ProductKind>> ProductKinds { get; set; }
		Optional<InventoryItemLookupVariantSettings> VariantSettings { get; set; }
	}
}
