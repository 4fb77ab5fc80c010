using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// Purchase delivery header. The identifier carries a prefix while the numeric identifier does
	/// not. Stock appendix fields stay null until stock booking has happened. Collections default
	/// to empty lists, so they are never null after construction. Invoice state tracks how far
	/// invoices have been generated from this delivery.
	/// </summary>
	[DebuggerDisplay("PurchaseDelivery Id={Id}")]
	public class PurchaseDelivery
	{
		public AddressDescriptor Address { get; set; }

		/// <summary>
		/// Created at and by identification.
		/// </summary>
		public ModificationInfo CreatedInfo { get; set; }

		public CurrencyInfo Currency { get; set; }

		public DateTimeOffset? DeliveryDate { get; set; }

		public string Email { get; set; }

		public int Id { get; set; }

		/// <summary>
		/// Identifier with prefix.
		/// </summary>
		public string Identifier { get; set; }

		/// <summary>
		/// Invoice generation state.
		/// </summary>
		public PurchaseDeliveryInvoiceState InvoiceState { get; set; }

		/// <summary>
		/// Loading and discounts.
		/// </summary>
		public IList<PurchaseLoadingOrDiscount> LoadingOrDiscounts { get; set; } = new List<PurchaseLoadingOrDiscount>();

		/// <summary>
		/// Number without prefix.
		/// </summary>
		public int NumericIdentifier { get; set; }

		public OperatorDescriptor Operator { get; set; }

		/// <summary>
		/// Specifies the business profile identifier.
		/// </summary>
		public int OrganizationalUnitId { get; set; }

		/// <summary>
		/// Other actor that is responsible for the payment.
		/// </summary>
		public ActorDescriptor OtherPayer { get; set; }

		public string PhoneNumber { get; set; }

		/// <summary>
		/// Delivery items.
		/// </summary>
		public IList<PurchaseDeliveryItem> PurchaseDeliveryItems { get; set; } = new List<PurchaseDeliveryItem>();

		/// <summary>
		/// Delivery state.
		/// </summary>
		public PurchaseDeliveryState State { get; set; }

		/// <summary>
		/// Stock service identifier without prefix.
		/// </summary>
		public int? StockAppendixId { get; set; }

		/// <summary>
		/// Stock service number.
		/// </summary>
		public int? StockAppendixNumber { get; set; }

		public string Subject { get; set; }

		public ActorDescriptor Supplier { get; set; }

		public string SupplierReference { get; set; }

		public decimal TotalAmount { get; set; }

		public Guid UniqueId { get; set; }

		/// <summary>
		/// Updated at and by identification.
		/// </summary>
		public ModificationInfo UpdatedInfo { get; set; }
	}
}
