/*
 * Declares the subscriptions import step, with its name, its identifier and value columns, and
 * runs SubscriptionsImport over the source when the step is processed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.Actions.Subscriptions.SubscriptionsImportAction;

public class SubscriptionsImportAction : BaseImportAction
{
    public override string ActionName { get; } = "Subscriptions";

    public SubscriptionsImportAction(ModelController modelController)
        : base("SystemName", modelController)
    {
    }

    public override string GetLocalizedActionName()
    {
        return Resource.ActionSubscriptions;
    }

    /// <summary>
    /// The system name is the only column used to match source rows to existing subscriptions.
    /// </summary>
    protected override List<string> GetIdentifierColumns()
    {
        return new[]
        {
            SubscriptionSupportedColumns.SystemName
        }.ToList();
    }

    /// <summary>
    /// The same thirteen columns that the import reads from each row besides the system name.
    /// </summary>
    protected override List<string> GetNonIdentifierColumns()
    {
        return new[]
        {
            SubscriptionSupportedColumns.DisplayName,
            SubscriptionSupportedColumns.Period,
            SubscriptionSupportedColumns.StartAt,
            SubscriptionSupportedColumns.SalesOrderState,
            SubscriptionSupportedColumns.InvoiceState,
            SubscriptionSupportedColumns.ActionCode,
            SubscriptionSupportedColumns.ActionCodeForNewItems,
            SubscriptionSupportedColumns.CreateAsSalesOrder,
            SubscriptionSupportedColumns.PeriodsToIncludeInFirstRun,
            SubscriptionSupportedColumns.AddLineWithDisplayName,
            SubscriptionSupportedColumns.AddLineWithPeriod,
            SubscriptionSupportedColumns.AddLineWithSubject,
            SubscriptionSupportedColumns.GroupInvoiceOrderByCustomer
        }.ToList();
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        // The base step runs first, and the import is built only after it.
        base.ProcessInternal(cancellationToken);
        // The default is that all rows go in one batch. The active step's settings are applied
        // after that default and before the import is built with the options.
        var options = new BaseOleDbImportOptions { ProcessAllInOneBatch = true };
        UpdateOptionsFromParameters(Model.Settings.ActiveStepSettings, options);
        var subscriptionsImport = new SubscriptionsImport(_modelController, options);
        subscriptionsImport.Process();
    }
}
