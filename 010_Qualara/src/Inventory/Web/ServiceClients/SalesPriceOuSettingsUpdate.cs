namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents model that contains the identifiers of the organizational unit and the selected settings for the sales price of this organizational unit.
	/// </summary>
	public class SalesPriceOuSettingsUpdate {
		/// <summary>
		/// Gets or sets the identifier of the stock holder settings.
		/// </summary>
		public int OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets the identifier of the organizational unit whose sales price settings are used for the given unit.
		/// </summary>
		public int? SalesPriceOrganizationalUnitId { get; set; }
	}
}
