/*
 * Column names recognised by the customer subscription import. nameof makes each value equal to
 * its own field name, so StartAt holds the text "StartAt". The same strings name the source
 * columns and key the modification-info entries that the import compares and reads back.
 */
namespace Qualara.SyncTool.Actions.Subscriptions.CustomerSubscriptionsImportAction
{
    public static class CustomerSubscriptionSupportedColumns
    {
        public static string SubscriptionSystemName = nameof(SubscriptionSystemName);
        public static string CustomerIdentifier = nameof(CustomerIdentifier);
        public static string Subject = nameof(Subject);
        public static string StartAt = nameof(StartAt);
        public static string EndAt = nameof(EndAt);
        public static string ExpiryDate = nameof(ExpiryDate);
        public static string ShouldRunFullPeriod = nameof(ShouldRunFullPeriod);
        public static string FixedPrice = nameof(FixedPrice);
        public static string Discount = nameof(Discount);
        public static string DiscountPct = nameof(DiscountPct);
        public static string PriceFactor = nameof(PriceFactor);
        public static string QtyFactor = nameof(QtyFactor);
    }
}
