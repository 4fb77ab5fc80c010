/*
 * Imports barcodes keyed by Code, with product and variant identifiers as further columns. It
 * offers four parameters: create and update allowed, validation rules off and delete off.
 * ProcessInternal applies the step's validation rule and builds the options and importer. It then
 * copies the three boolean parameters into the options before calling Process.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.BarCodeImportAction
{
    public class BarCodesImportAction : BaseImportAction
    {
        public override string ActionName { get; } = "BarCodes";

        public BarCodesImportAction(ModelController modelController) : base(BarCodesImportOptions.Code, modelController)
        {
        }

        public override string GetLocalizedActionName()
            => Resource.ActionBarCodes;

        protected override List<string> GetNonIdentifierColumns()
            => [BarCodesImportOptions.Code, BarCodesImportOptions.ProductIdentifier, BarCodesImportOptions.VariantIdentifier];

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            // Code is the identifier, so it is the only column left out of allow-update.
            return GetColumns().Where(col => col != BarCodesImportOptions.Code).ToList();
        }

        public override List<ParameterInfo> GetParameters()
        {
            // Each parameter carries its default value. Only the validation-rules parameter
            // declares a Boolean type.
            return new[] { new ParameterInfo { ParameterName = "AllowCreate", ParameterValue = "true" }, new ParameterInfo { ParameterName = "AllowUpdate", ParameterValue = "true" }, new ParameterInfo { ParameterName = BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules, ParameterValue = "false", ParameterType = ParameterType.Boolean }, new ParameterInfo { ParameterName = BaseImportActionParameterNames.IsDelete, ParameterValue = "false" } }.ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            var stepSettings = Model.Settings.ActiveStepSettings;
            // The validation rule is applied to the step settings before the options are built.
            ProductsUtils.ApplyStepValidationRule(stepSettings);
            var options = new BarCodesImportOptions { Query = stepSettings.Query };
            var importer = new BarCodesImport(_modelController, options);

            // Parameters with other names, including the validation-rules one, are ignored by this
            // switch.
            foreach (var parameter in stepSettings.Parameters)
            {
                switch (parameter.ParameterName)
                {
                    case "AllowCreate":
                        options.AllowCreate = GetBooleanParameterValue(parameter);
                        break;
                    case "AllowUpdate":
                        options.AllowUpdate = GetBooleanParameterValue(parameter);
                        break;
                    case "IsDelete":
                        options.IsDelete = GetBooleanParameterValue(parameter);
                        break;
                }
            }

            importer.Process();
        }
    }
}
