/*
 * Import action that runs a product-location import for the active step. It builds options from
 * the step's query and parameters, then hands them to a ProductLocationsImport.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductLocationsImportAction;

public class ProductLocationsImportAction : BaseImportAction
{
    public ProductLocationsImportAction(ModelController modelController) : base("DisplayName", modelController)
    {
    }

    public override string ActionName { get; } = "Product locations";

    public override string GetLocalizedActionName()
    {
        return Resource.ActionProductLocations;
    }

    protected override List<string> GetNonIdentifierColumns()
    {
        // DisplayName is the only column the action declares. The same name is also passed to the
        // base constructor.
        return ["DisplayName"];
    }

    public override List<string> GetColumnsThatSupportAllowUpdate()
    {
        // No column supports allow-update, which matches the import's refusal to update existing
        // locations.
        return [];
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);
        // Requires the active step settings to be a StepSettings. Otherwise the as-cast yields
        // null, and reading Query throws.
        StepSettings activeStepSettings = (this.Model.Settings.ActiveStepSettings as StepSettings)!;
        var query = activeStepSettings.Query;
        BaseOleDbImportOptions options = new BaseOleDbImportOptions()
        {
            Query = query
        };
        // Runs after Query is set, so step parameters are applied on top of the query-based
        // options before the import starts.
        UpdateOptionsFromParameters(activeStepSettings, options);
        ProductLocationsImport import = new ProductLocationsImport(this._modelController, options);
        import.Process();
    }
}
