/*
 * Quantity bookkeeping for one purchase entity item during preprocessing: initial, processed,
 * to-process and remaining amounts, plus display text and entity identifier.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class PurchaseEntityItemPreprocessState
    {
        public bool DoesMatchRemaining { get; set; }
        public decimal InitialQuantity { get; set; }
        public string ItemDisplayValue { get; set; }
        public decimal ProcessedQuantity { get; set; }
        public string PurchaseEntityIdentifier { get; set; }
        public decimal QuantityToProcess { get; set; }
        public decimal Remaining { get; set; }
    }
}
