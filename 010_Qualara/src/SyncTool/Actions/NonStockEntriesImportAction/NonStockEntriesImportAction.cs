/*
 * Configures and runs the non-stock entry import as a step action. It declares the source columns,
 * builds NonStockEntriesImportOptions from the model and the step parameters, and hands them to
 * NonStockEntriesImport, which processes the rows and then warns about missing references. The
 * static strings serve both as column names and as parameter names. AllowUpdate is forced to false
 * after the parameters are applied, overriding any parameter value, and no column is offered for
 * allow-update.
 */
using System.Data;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.NonStockEntriesImportAction;

public class NonStockEntriesImportAction : BaseImportAction
{
    /// <summary>
    /// Each value equals its own member name through nameof, so renaming a member changes the
    /// column or parameter name it matches in source data and settings.
    /// </summary>
    public static string ExternalReference = nameof(ExternalReference);
    public static string LineNumber = nameof(LineNumber);
    public static string OrganizationalUnit = nameof(OrganizationalUnit);
    public static string RegistrationDate = nameof(RegistrationDate);
    public static string ProductIdentifier = nameof(ProductIdentifier);
    public static string CostPrice = nameof(CostPrice);
    public static string SalesPrice = nameof(SalesPrice);
    public static string SupplierIdentifier = nameof(SupplierIdentifier);
    public static string CustomerIdentifier = nameof(CustomerIdentifier);
    public static string VariantIdentifier = nameof(VariantIdentifier);
    public static string ProductInstanceIdentifier = nameof(ProductInstanceIdentifier);
    public static string DiscountPerUnit = nameof(DiscountPerUnit);
    public static string Quantity = nameof(Quantity);
    public static string Description = nameof(Description);
    public static string DefaultProductIdentifier = nameof(DefaultProductIdentifier);
    public static string MaxParallelCalls = nameof(MaxParallelCalls);

    /// <summary>
    /// Created in ProcessInternal; SetParameterValue dereferences it, so parameter values can only
    /// be applied after ProcessInternal has created it.
    /// </summary>
    private NonStockEntriesImportOptions _options;

    public NonStockEntriesImportAction(ModelController modelController)
        : base(nameof(ExternalReference), modelController)
    {
    }

    public override string ActionName { get; } = "Non stock entries";

    public override string GetLocalizedActionName() => Resource.ActionNonStockEntries;

    protected override List<string> GetIdentifierColumns()
    {
        // ExternalReference and LineNumber together identify a row, so one reference can carry
        // several lines; Union drops any name the base list already contains.
        return base.GetIdentifierColumns().Union(
            [
                ExternalReference,
                LineNumber
        ]).ToList();
    }

    protected override List<string> GetNonIdentifierColumns()
    {
        return base.GetNonIdentifierColumns().Union(
            [
                OrganizationalUnit,
                RegistrationDate,
                ProductIdentifier,
                CostPrice,
                SalesPrice,
                SupplierIdentifier,
                CustomerIdentifier,
                Description,
                Quantity,
                DiscountPerUnit,
                ProductInstanceIdentifier
        ]).ToList();
    }

    /// <summary>
    /// Builds a display key as reference@line, e.g. "INV-7@3"; a column missing from the model
    /// becomes null, which interpolates as empty, e.g. "INV-7@".
    /// </summary>
    public override string GetUiIdentifierFormatted(DataRow dataRow)
    {
        var externalReferenceIx = Model.ColumnNameToIndexDictionary.ContainsKey(ExternalReference)
            ? Model.ColumnNameToIndexDictionary[ExternalReference]
            : -1;
        var externalReference = externalReferenceIx >= 0 ? dataRow[externalReferenceIx].ToString() : null;
        var lineNumberIx = Model.ColumnNameToIndexDictionary.ContainsKey(LineNumber)
            ? Model.ColumnNameToIndexDictionary[LineNumber]
            : -1;
        var lineNumber = lineNumberIx >= 0 ? dataRow[lineNumberIx].ToString() : null;
        return $"{externalReference}@{lineNumber}";
    }

    public override List<string> GetColumnsThatSupportAllowUpdate() => [];

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        var settings = Model.Settings.ActiveStepSettings;

        ProductsUtils.ApplyStepValidationRule(settings);

        // Created before UpdateOptionsFromParameters so that SetParameterValue has an options
        // object to write into.
        _options = new NonStockEntriesImportOptions(Model);

        var action = new NonStockEntriesImport(_modelController, _options);

        // update options from parameters
        UpdateOptionsFromParameters(settings, _options);
        // Set after the parameters are read, so no AllowUpdate parameter can turn updates back on.
        _options.AllowUpdate = false;

        // Re-evaluated on each call instead of being captured once; a missing or non-integer
        // MaxParallelCalls parameter falls back to _options.MaxParallelCalls, e.g. "abc" yields
        // the value stored earlier.
        _options.CurrentMaxParallelCalls = () =>
        {
            var parameter = settings.Parameters.FirstOrDefault(it => it.ParameterName == MaxParallelCalls);
            return parameter != null && int.TryParse(parameter.ParameterValue, out var value)
                ? value
                : _options.MaxParallelCalls;
        };

        action.Process();
        // Called only after Process has returned.
        action.WarnMissingReferences();
    }

    protected override void SetParameterValue(ParameterInfo parameter)
    {
        base.SetParameterValue(parameter);
        if (parameter.ParameterName == DefaultProductIdentifier)
            _options.DefaultProductIdentifier = parameter.ParameterValue;

        // A value that does not parse as an integer is ignored, and the earlier MaxParallelCalls
        // stays in place.
        if (parameter.ParameterName == MaxParallelCalls && int.TryParse(parameter.ParameterValue, out var maxParallelCalls))
            _options.MaxParallelCalls = maxParallelCalls;
    }

    public override List<ParameterInfo> GetParameters()
    {
        var parameters = base.GetParameters();

        // Defaults offered for editing: "TXT" as the fallback product identifier, 8 parallel
        // calls, and the identifier validation rules switched off.
        parameters.Add(new ParameterInfo() { ParameterName = DefaultProductIdentifier, ParameterValue = "TXT" });
        parameters.Add(new ParameterInfo() { ParameterName = MaxParallelCalls, ParameterValue = "8" });
        parameters.Add(new ParameterInfo() { ParameterName = BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules, ParameterValue = "false", ParameterType = ParameterType.Boolean});
        //add all the parameters here that you want to be able to change in the UI
        return parameters;
    }
}
