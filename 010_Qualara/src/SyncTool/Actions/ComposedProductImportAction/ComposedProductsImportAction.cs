/*
 * Defines an import action that links products to the component products they are composed of.
 * Source rows carry a parent identifier, a component identifier and a quantity. All three are
 * identifier columns, so no column is offered for updates. The default parameters allow create and
 * update and switch off the identifier validation rules. Processing applies the step's validation
 * rule, copies the query and the create/update flags into OleDb options, and runs a
 * ProductComposedProductImport with them.
 */
using System.Threading;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.ComposedProductsImportAction;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ComposedProductImportAction;

public class ComposedProductsImportAction : BaseImportAction
{
    public override string ActionName { get; } = "Composed products";

    /// <summary>
    /// The parent product identifier column is the value handed to the base constructor.
    /// </summary>
    public ComposedProductsImportAction(ModelController modelController) : base(ProductIdentifier, modelController)
    {
    }

    public override string GetLocalizedActionName()
    {
        return Resource.ActionComposedProducts;
    }

    public const string ProductIdentifier = "ProductIdentifier";
    public const string ComposedProductIdentifier = "ComposedProductIdentifier";
    public const string Quantity = "Quantity";

    /// <summary>
    /// Quantity is listed with the identifiers, so a quantity change counts as a different row
    /// instead of an update to an existing one.
    /// </summary>
    protected override List<string> GetIdentifierColumns()
    {
        return
        [
           ProductIdentifier,
           ComposedProductIdentifier,
           Quantity,
        ];
    }

    /// <summary>
    /// Every column is an identifier, which leaves none that the allow-update setting could apply
    /// to.
    /// </summary>
    public override List<string> GetColumnsThatSupportAllowUpdate()
    {
        return [];
    }

    /// <summary>
    /// Defaults: create and update enabled as string values "true". The validation-rules flag is
    /// the only entry typed as Boolean, and it defaults to "false".
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
        return
        [
            new()
            {
                ParameterName = BaseImportActionParameterNames.AllowCreate,
                ParameterValue = "true",
            },
            new()
            {
                ParameterName = BaseImportActionParameterNames.AllowUpdate,
                ParameterValue = "true",
            },
                        new()
                        {
                            ParameterName = BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules,
                            ParameterValue = "false",
                            ParameterType = ParameterType.Boolean
                        }
        ];
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        StepSettings stepSettings = Model.Settings.ActiveStepSettings;
        // The validation rule is applied to the step settings before the query and parameters are
        // read from them.
        ProductsUtils.ApplyStepValidationRule(stepSettings);

        string query = stepSettings.Query;

        var options = new BaseOleDbImportOptions
        {
            Query = query
        };

        // Only AllowCreate and AllowUpdate are copied into the options. Any other parameter name
        // falls through this switch untouched.
        foreach (ParameterInfo parameter in stepSettings.Parameters)
        {
            switch (parameter.ParameterName)
            {
                case BaseImportActionParameterNames.AllowCreate:
                    options.AllowCreate = GetBooleanParameterValue(parameter);
                    break;

                case BaseImportActionParameterNames.AllowUpdate:
                    options.AllowUpdate = GetBooleanParameterValue(parameter);
                    break;
            }
        }

        var composedProductImport = new ProductComposedProductImport(_modelController, options);
        composedProductImport.Process();
    }
}
