/*
 * Turns the fields flagged as modified into a single ChangeCustomerSubscriptionModelUpdate for
 * create or update commands. A field that is not flagged is left null. Discount columns and factor
 * columns are grouped into source objects, which are created only when at least one of their
 * columns changed.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.Subscriptions.SubscriptionItemsImportAction;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.Subscriptions.CustomerSubscriptionsImportAction
{
    public class ModelUpdatesProvider
    {
        public static List<IModelUpdateContract<CustomerSubscription>> GetModelUpdates(ExternalCustomerSubscription src, BaseModificationInfo modificationInfo)
        {
            var modelUpdates = new List<IModelUpdateContract<CustomerSubscription>>();

            // A discount source exists only when Discount, DiscountPct or FixedPrice changed, so
            // the Discount update below stays null otherwise.
            var discountSource = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.Discount) ||
                                 modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.DiscountPct) ||
                                 modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.FixedPrice)
                ? new CustomerSubscriptionDiscountSource()
                : null;

            if (discountSource != null)
            {
                // Kind takes the first changed column in priority order: amount, then percent,
                // then fixed price. If both Discount and FixedPrice changed, Kind is Amount, yet
                // both Amount and FixedPrice are still filled below.
                discountSource.Kind = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.Discount) ? CustomerSubscriptionDiscountSourceKind.Amount :
                                      modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.DiscountPct) ? CustomerSubscriptionDiscountSourceKind.Percent : CustomerSubscriptionDiscountSourceKind.FixedPrice;
                discountSource.Amount = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.Discount) ? src.Discount.New() : null;
                discountSource.Percent = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.DiscountPct) ? src.DiscountPct.New() : null;
                discountSource.FixedPrice = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.FixedPrice) ? src.FixedPrice.New() : null;
            }

            var factorSource = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.PriceFactor) ||
                               modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.QtyFactor)
                ? new CustomerSubscriptionFactorSource()
                : null;

            if (factorSource != null)
            {
                // Price wins over Quantity when both factors changed. Each factor value is still
                // set on its own flag.
                factorSource.Kind = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.PriceFactor) ?
                    CustomerSubscriptionFactorSourceKind.Price : CustomerSubscriptionFactorSourceKind.Quantity;

                factorSource.PriceFactor = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.PriceFactor) ? src.PriceFactor.New() : null;
                factorSource.QuantityFactor = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.QtyFactor) ? src.QtyFactor.New() : null;
            }

            // The list always holds exactly one update. When nothing changed, every property of
            // that update is null.
            modelUpdates.Add(new ChangeCustomerSubscriptionModelUpdate
            {
                StartPeriod = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.StartAt) ? src.StartAt.New() : null,
                Subject = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.Subject) ? Optional.ToOptionalNullableRefType(src.Subject) : null,
                EndAt = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.EndAt) ? src.EndAt.New() : null,
                ShouldRunFullPeriod = modificationInfo.IsFieldModified(CustomerSubscriptionSupportedColumns.ShouldRunFullPeriod) ? src.ShouldRunFullPeriod.ToOptional() : null,
                Discount = discountSource != null ? discountSource.ToOptional() : null,
                Factor = factorSource != null ? factorSource.ToOptional() : null,
            });

            return modelUpdates;
        }
    }
}
