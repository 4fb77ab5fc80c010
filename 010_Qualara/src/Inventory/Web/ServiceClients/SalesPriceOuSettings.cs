using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a controller manager model class for selected OU settings for sales price.
	/// </summary>
	[DebuggerDisplay("SalesPriceOuSettings Id={Id}")]
	public class SalesPriceOuSettings {
		/// <summary>
		/// Gets or sets an identifier of selected preferences model.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets an organizational unit identifier.
		/// </summary>
		public int OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets a sales price organizational unit identifier.
		/// </summary>
		public int SalesPriceOrganizationalUnitId { get; set; }
	}
}
