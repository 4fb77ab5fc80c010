using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients {
#nullable enable

	/// <summary>
	/// Product data copied onto a sales item; the flags here are read per item, so two items of the
	/// same product can carry different values.
	/// </summary>
	public class SalesItemInventoryData {
		public int? CommunicationWorkflowTypeIdForInstancesSoldTogether {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the cost price of the product.
		/// </summary>
		public decimal? CostPrice {
			get;
			set;
		}
		public string DisplayName {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets reference to product instance of <see cref="InventoryItem"/>. Set it only if it is passed to <see cref="InventoryItemData"/>.
		/// </summary>
		public int? InstanceId {
			get;
			set;
		}
		public decimal? IntervalSalesPriceQuantity {
			get;
			set;
		}

		public bool IsBookingProhibited {
			get;
			set;
		}

		public bool IsCostPriceChangedManually {
			get;
			set;
		}

		public bool IsCustomDisplayNameAllowed {
			get;
			set;
		}

		public bool IsFinancialAccountChangeAllowed {
			get;
			set;
		}
		public bool IsFractionalQuantityAllowed {
			get;
			set;
		}
		public bool IsIntervalSalesPriceUsed {
			get;
			set;
		}
		public bool IsPriceChangeAllowed {
			get;
			set;
		}

		public bool IsProductInstanceRequired {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets indicating the product instance has been used.
		/// This property indicates whether the product instance has been previously used. 
		/// </summary>
		public bool? IsSecondHand {
			get;
			set;
		}
		public bool? IsUsed {
			get;
			set;
		}

		public bool IsUserDefinedPriceAllowed {
			get;
			set;
		}
		public decimal? PredefinedProfitPercent {
			get;
			set;
		}
		public int ProductId {
			get;
			set;
		}
		public string ProductIdentifier {
			get;
			set;
		}

		public ProductKind ProductKind {
			get;
			set;
		}

		public decimal? PurchasePrice {
			get;
			set;
		}
		public bool ShouldBeBookedStandalone {
			get;
			set;
		}
		public bool ShouldBeExcludedFromDbDg {
			get;
			set;
		}
		public int? VariantId {
			get;
			set;
		}
	}
}
