/*
 * Extends the base line with identifiers, quantity and nullable prices and amounts.
 * ParsedPdfResult.AutoFulfill later fills in and re-signs these values in place, and ToString
 * prints them on one line.
 */
namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    public class ParsedItemResult : ItemResult
    {
        private string _identifier;
        private string _globalTradeNumber;
        /// <summary>
        /// Both identifier setters cut values longer than 50 characters to their first 50. A null
        /// value passes through unchanged, because the null-conditional length test is then false.
        /// </summary>
        public string Identifier { get => _identifier; set { _identifier = value?.Length > 50 ? value.Substring(0, 50) : value; } }
        public string GlobalTradeNumber { get => _globalTradeNumber; set { _globalTradeNumber = value?.Length > 50 ? value.Substring(0, 50) : value; } }
        public decimal? Quantity { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? NetPrice { get; set; }
        public decimal? ItemAmount { get; set; }
        public string SerialNumber { get; set; }
        public bool IsBlocked { get; set; }
        /// <summary>
        /// Non-nullable; AutoFulfill sets it to UnitPrice minus NetPrice.
        /// </summary>
        public decimal DiscountItemPrice { get; set; }
        public override string ToString()
        {
            return $"{nameof(Identifier)}: {Identifier} " +
                   $"{nameof(GlobalTradeNumber)}: {GlobalTradeNumber} " +
                   $"{nameof(Description)}: {Description} " +
                   $"{nameof(Quantity)}: {Quantity} " +
                   $"{nameof(UnitPrice)}: {UnitPrice} " +
                   $"{nameof(NetPrice)}: {NetPrice} " +
                   $"{nameof(DiscountItemPrice)}: {DiscountItemPrice} " +
                   $"{nameof(ItemAmount)}: {ItemAmount}";
        }
    }
}
