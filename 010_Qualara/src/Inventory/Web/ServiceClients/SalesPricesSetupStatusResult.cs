using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents the response that contains information about whether the calculation of sales prices is in progress.
	/// </summary>
	public class SalesPricesSetupStatusResult {
		/// <summary>
		/// Gets or sets a value indicating whether the setup is currently in progress.
		/// </summary>
		public bool IsSetupInProgress { get; set; }

		/// <summary>
		/// Gets or sets the sales price types by which the setup is in progress and can be read according to the <see cref="GetModelOptions"/>.
		/// </summary>
		public IList<SalesPriceType> SetupInProgressAccessiblePriceTypes { get; set; }

		/// <summary>
		/// Gets or sets the identifiers of stock organizational units which data are not accessible according to the <see cref="GetModelOptions"/> but contains sales price types by which the setup is in progress.
		/// </summary>
		public IList<int> SetupInProgressNotAccessibleStockOrganizationalUnitIds { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SalesPricesSetupStatusResult"/> class.
		/// </summary>
		public SalesPricesSetupStatusResult() {
			// Both lists start empty so that when no setup is running, callers see empty
			// collections next to IsSetupInProgress being false, and never null.
			SetupInProgressAccessiblePriceTypes = new List<SalesPriceType>();
			// This list holds the units whose data is not accessible, which is separate from the
			// accessible price types above. An empty list here does not mean nothing is in
			// progress.
			SetupInProgressNotAccessibleStockOrganizationalUnitIds = new List<int>();
		}
	}
}
