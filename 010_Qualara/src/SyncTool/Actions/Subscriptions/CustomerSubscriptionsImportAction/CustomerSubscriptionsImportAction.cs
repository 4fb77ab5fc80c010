/*
 * Defines the import step for customer subscriptions. It declares the three columns that together
 * identify a row and the optional value columns. When it runs, it processes the base step, builds
 * options that handle all rows in one batch, applies the active step's settings on top, and runs
 * CustomerSubscriptionsImport with them.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Qualara.SyncTool.Actions.Subscriptions.CustomerSubscriptionsImportAction
{
    public class CustomerSubscriptionsImportAction : BaseImportAction
    {
        public override string ActionName { get; } = "Customer Subscriptions";

        public CustomerSubscriptionsImportAction(ModelController modelController) : base(CustomerSubscriptionSupportedColumns.CustomerIdentifier, modelController)
        {

        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionCustomerSubscriptions;
        }

        /// <summary>
        /// Listed in the same order as the parts of the composite key built by
        /// CustomerSubscriptionsImport: plan system name, customer identifier, subject.
        /// </summary>
        protected override List<string> GetIdentifierColumns()
        {
            return new[]
            {
                CustomerSubscriptionSupportedColumns.SubscriptionSystemName,
                CustomerSubscriptionSupportedColumns.CustomerIdentifier,
                CustomerSubscriptionSupportedColumns.Subject,
            }.ToList();
        }

        /// <summary>
        /// Subject is absent here because it belongs to the identifier. A different subject
        /// therefore yields a different key instead of an update.
        /// </summary>
        protected override List<string> GetNonIdentifierColumns()
        {
            return new[]
            {
                CustomerSubscriptionSupportedColumns.DiscountPct,
                CustomerSubscriptionSupportedColumns.Discount,
                CustomerSubscriptionSupportedColumns.FixedPrice,
                CustomerSubscriptionSupportedColumns.QtyFactor,
                CustomerSubscriptionSupportedColumns.PriceFactor,
                CustomerSubscriptionSupportedColumns.StartAt,
                CustomerSubscriptionSupportedColumns.EndAt,
                CustomerSubscriptionSupportedColumns.ExpiryDate,
                CustomerSubscriptionSupportedColumns.ShouldRunFullPeriod,
            }.ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            // One-batch processing is set before the step parameters are applied to the same
            // options object.
            var importOptions = new BaseOleDbImportOptions
            {
                ProcessAllInOneBatch = true,
            };

            UpdateOptionsFromParameters(Model.Settings.ActiveStepSettings, importOptions);

            var import = new CustomerSubscriptionsImport(_modelController, importOptions);

            import.Process();
        }
    }
}
