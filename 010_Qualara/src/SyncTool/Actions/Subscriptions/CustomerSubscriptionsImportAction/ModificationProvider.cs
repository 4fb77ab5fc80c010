/*
 * Fills the modification info that ModelUpdatesProvider later reads through IsFieldModified.
 * GetNewModificationInfo records each source value for a row with no existing subscription.
 * GetModificationInfos pairs each source value with its destination counterpart, taking discount
 * and factor values from the destination's nested Discount and Factor objects.
 */
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.Subscriptions.SubscriptionItemsImportAction;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.Subscriptions.CustomerSubscriptionsImportAction
{
    public class ModificationProvider
    {
        public static void GetNewModificationInfo(ExternalCustomerSubscription source, BaseModificationInfo baseModificationInfo)
        {
            // SubscriptionSystemName is the one supported column with no entry here or in
            // GetModificationInfos.
            baseModificationInfo.AddNewInfo(CustomerSubscriptionSupportedColumns.CustomerIdentifier, source.CustomerIdentifier);
            baseModificationInfo.AddNewInfo(CustomerSubscriptionSupportedColumns.Subject, source.Subject);
            baseModificationInfo.AddNewInfo(CustomerSubscriptionSupportedColumns.StartAt, source.StartAt);
            baseModificationInfo.AddNewInfo(CustomerSubscriptionSupportedColumns.EndAt, source.EndAt);
            baseModificationInfo.AddNewInfo(CustomerSubscriptionSupportedColumns.ShouldRunFullPeriod, source.ShouldRunFullPeriod);
            baseModificationInfo.AddNewInfo(CustomerSubscriptionSupportedColumns.FixedPrice, source.FixedPrice);
            baseModificationInfo.AddNewInfo(CustomerSubscriptionSupportedColumns.Discount, source.Discount);
            baseModificationInfo.AddNewInfo(CustomerSubscriptionSupportedColumns.DiscountPct, source.DiscountPct);
            baseModificationInfo.AddNewInfo(CustomerSubscriptionSupportedColumns.PriceFactor, source.PriceFactor);
            baseModificationInfo.AddNewInfo(CustomerSubscriptionSupportedColumns.QtyFactor, source.QtyFactor);
        }

        public static void GetModificationInfos(ExternalCustomerSubscription source, CustomerSubscription destination, BaseModificationInfo modificationModel, CustomerActor dstCustomer)
        {
            // The customer is compared by identifier. The null-conditional yields null when no
            // destination customer was resolved.
            modificationModel.AddModificationInfo(CustomerSubscriptionSupportedColumns.CustomerIdentifier, source.CustomerIdentifier, dstCustomer?.Identifier);
            modificationModel.AddModificationInfo(CustomerSubscriptionSupportedColumns.Subject, source.Subject, destination.Subject);
            // The source StartAt is compared with the destination's StartPeriod, the same field
            // ModelUpdatesProvider sets for StartAt.
            modificationModel.AddModificationInfo(CustomerSubscriptionSupportedColumns.StartAt, source.StartAt, destination.StartPeriod);
            modificationModel.AddModificationInfo(CustomerSubscriptionSupportedColumns.EndAt, source.EndAt, destination.EndAt);
            modificationModel.AddModificationInfo(CustomerSubscriptionSupportedColumns.ShouldRunFullPeriod, source.ShouldRunFullPeriod, destination.ShouldRunFullPeriod);
            // When the destination has no Discount, all three discount columns are compared
            // against null.
            modificationModel.AddModificationInfo(CustomerSubscriptionSupportedColumns.FixedPrice, source.FixedPrice, destination.Discount?.FixedPrice);
            modificationModel.AddModificationInfo(CustomerSubscriptionSupportedColumns.Discount, source.Discount, destination.Discount?.Amount);
            modificationModel.AddModificationInfo(CustomerSubscriptionSupportedColumns.DiscountPct, source.DiscountPct, destination.Discount?.Percent);
            // When the destination has no Factor, both factor columns are compared against null.
            // QtyFactor maps to QuantityFactor.
            modificationModel.AddModificationInfo(CustomerSubscriptionSupportedColumns.QtyFactor, source.QtyFactor, destination.Factor?.QuantityFactor);
            modificationModel.AddModificationInfo(CustomerSubscriptionSupportedColumns.PriceFactor, source.PriceFactor, destination.Factor?.PriceFactor);
        }
    }
}
