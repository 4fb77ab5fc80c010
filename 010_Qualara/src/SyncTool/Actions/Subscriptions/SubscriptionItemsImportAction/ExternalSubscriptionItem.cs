/*
 * Plain data holders for subscriptions and their line items read from an external source; an item
 * is tied to its subscription through the shared SubscriptionSystemName value.
 */
using System;
using NLog.LayoutRenderers;
using static Qualara.SyncTool.Actions.Subscriptions.SubscriptionItemsImportAction.ExternalCustomerSubscription;
namespace Qualara.SyncTool.Actions.Subscriptions.SubscriptionItemsImportAction
{
    /// <summary>
    /// Pricing and date fields are nullable, so an unset value stays null rather than becoming zero
    /// or DateTime.MinValue.
    /// </summary>
    public class ExternalCustomerSubscription
    {
        public string SubscriptionSystemName { get; set; }
        public string CustomerIdentifier { get; set; }
        public string Subject { get; set; }
        public decimal? FixedPrice { get; set; }
        public decimal? Discount { get; set; }
        public decimal? DiscountPct { get; set; }
        public decimal? PriceFactor { get; set; }
        public decimal? QtyFactor { get; set; }
        public DateTime? StartAt { get; set; }
        public DateTime? EndAt { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public bool ShouldRunFullPeriod { get; set; } = false;
    }
    public class ExternalSubscriptionItem
    {
        public int ItemOrder { get; set; }
        public string SubscriptionSystemName { get; set; }
        public string ProductIdentifier { get; set; }
        public string DisplayName { get; set; }
        public string Remark { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// Quantity is a decimal, but the two amount fields are held as text and are not parsed
        /// here.
        /// </summary>
        public string FixedAmount { get; set; }
        public string DiscountAmount { get; set; }
    }
}
