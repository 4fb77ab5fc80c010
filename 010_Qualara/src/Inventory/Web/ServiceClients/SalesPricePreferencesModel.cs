namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a sales price preferences model.
	/// </summary>
	public class SalesPricePreferencesModel {
		/// <summary>
		/// Gets or sets the current ordinal sales price type identifier.
		/// </summary>
		public int? CurrentOrdinalSalesPriceTypeId { get; set; }

		/// <summary>
		/// Gets or sets the current sales price type identifier.
		/// </summary>
		public int? CurrentSalesPriceTypeId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating <see cref="OrganizationalUnit"/> identifier
		/// where a constraint exists or <c>null</c> when constraint was not applied.
		/// </summary>
		public int? DefinedOnOrganizationalUnitId { get; set; }
	}
}
