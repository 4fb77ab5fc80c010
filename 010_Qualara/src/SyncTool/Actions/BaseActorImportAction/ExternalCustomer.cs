/*
 * Adds a customer's birthday, price type, debtor category and disabled flag to the shared external
 * base.
 */
namespace Qualara.SyncTool.Actions.BaseActorImportAction
{
	public class ExternalCustomer : ExternalCustomerOrSupplierBase
	{
		public DateTimeOffset? BirthDay { get; set; }

		public string? DefaultPriceType { get; set; }
		public string? DebtorCategory { get; set; }
		public bool? IsDisabled { get; set; }
	}
}
