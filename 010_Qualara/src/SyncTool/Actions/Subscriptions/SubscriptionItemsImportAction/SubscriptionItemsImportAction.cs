/*
 * Import action for subscription items: it defines which input columns identify an item, adds one
 * extra boolean parameter, and prepares import options before handing the work to
 * SubscriptionItemsImport. ProcessInternal runs the base processing first. It then applies the
 * step validation rule to the active step settings, sets single-batch processing, overlays the
 * step parameters and finally calls Process.
 */
using System.Collections.Generic;
using System.Threading;

using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.Subscriptions.SubscriptionItemsImportAction;

public class SubscriptionItemsImportAction(ModelController modelController) : BaseImportAction("ProductIdentifier", modelController)
{
    public override string ActionName { get; } = "Subscription Items";

    public override string GetLocalizedActionName() => Properties.Resource.ActionSubscriptionItems;

    /// <summary>
    /// An item is keyed by its subscription system name together with its item order, so two rows
    /// of the same subscription are told apart by ItemOrder.
    /// </summary>
    protected override List<string> GetIdentifierColumns() => [SubscriptionItemSupportedColumns.SubscriptionSystemName, SubscriptionItemSupportedColumns.ItemOrder];
    protected override List<string> GetNonIdentifierColumns() => [
            SubscriptionItemSupportedColumns.ProductIdentifier,
            SubscriptionItemSupportedColumns.DisplayName,
            SubscriptionItemSupportedColumns.Quantity];

    public override List<Sync.BaseClasses.ParameterInfo> GetParameters()
    {
        List<Sync.BaseClasses.ParameterInfo> parameters = base.GetParameters();
        parameters.Add(new Sync.BaseClasses.ParameterInfo()
        {
            ParameterName = BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules,
            ParameterValue = "false",
            ParameterType = Sync.BaseClasses.ParameterType.Boolean
        });
        return parameters;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);
        ProductsUtils.ApplyStepValidationRule(Model.Settings.ActiveStepSettings);
        var importOptions = new BaseOleDbImportOptions
        {
            ProcessAllInOneBatch = true
        };
        // This runs after the initializer above, so any option it sets from the step parameters
        // replaces the single-batch default.
        UpdateOptionsFromParameters(Model.Settings.ActiveStepSettings, importOptions);
        var import = new SubscriptionItemsImport(_modelController, importOptions);
        import.Process();
    }
}

/// <summary>
/// Each column name equals its field name and matches a property name on ExternalSubscriptionItem.
/// </summary>
public static class SubscriptionItemSupportedColumns
{
    public static string ItemOrder = "ItemOrder";
    public static string SubscriptionSystemName = "SubscriptionSystemName";
    public static string ProductIdentifier = "ProductIdentifier";
    public static string DisplayName = "DisplayName";
    public static string Quantity = "Quantity";
}
