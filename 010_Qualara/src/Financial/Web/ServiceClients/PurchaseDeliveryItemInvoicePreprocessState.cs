/*
 * Working state while matching a purchase delivery item to a purchase invoice item, carrying the
 * same quantity and display fields as PurchaseEntityItemPreprocessState plus both item references.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class PurchaseDeliveryItemInvoicePreprocessState
	{
		public bool DoesMatchRemaining { get; set; }

		public decimal InitialQuantity { get; set; }
		public string ItemDisplayValue { get; set; }

		public decimal ProcessedQuantity { get; set; }

		public PurchaseDeliveryItem PurchaseDeliveryItem { get; set; }
		public string PurchaseEntityIdentifier { get; set; }
		public PurchaseInvoiceItem PurchaseInvoiceItem { get; set; }

		public decimal QuantityToProcess { get; set; }

		public decimal Remaining { get; set; }
	}
}
