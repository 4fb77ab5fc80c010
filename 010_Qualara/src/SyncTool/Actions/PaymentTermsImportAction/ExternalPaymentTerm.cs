/*
 * Holds the values of one payment term as read from the source: identifier, name, due days,
 * running month flag and cash discount.
 */
namespace Qualara.SyncTool.Actions.PaymentTermsImportAction
{
    /// <summary>One payment term as read from the source.</summary>
    public class ExternalPaymentTerm
    {
        public string Identifier { get; set; }
        public string DisplayName { get; set; }
        public int? PaymentDueDays { get; set; }
        public bool IsRunningMonth { get; set; }
        public int? CashDiscountDays { get; set; }
        public decimal? CashDiscountPercent { get; set; }
    }
}
