/*
 * Import action for stock draft entries. It declares the column names it accepts, with Id as the
 * identifier column passed to the base class, and offers its own step parameters. At run time it
 * copies the active step's parameters into a StockImportOptions object together with the step
 * query, then runs StockDraftEntriesImport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.StockDraftEntriesImportAction;

public class StockDraftEntriesImportAction : BaseImportAction
{
    /// <summary>
    /// Each constant's value is its own name through nameof, so "Id" is both the identifier and the
    /// expected column header.
    /// </summary>
    public const string Id = nameof(Id);
    public const string Identifier = nameof(Identifier);
    public const string BarCodeOrIdentifier = nameof(BarCodeOrIdentifier);
    public const string StockCount = nameof(StockCount);
    public const string StockDate = nameof(StockDate);
    public const string Location = nameof(Location);
    public const string CostPrice = nameof(CostPrice);
    public const string SerialNumber = nameof(SerialNumber);
    public const string Description = nameof(Description);
    public const string AltAppendixNumber = nameof(AltAppendixNumber);

    public override string ActionName { get; } = "Stock draft entries";

    public StockDraftEntriesImportAction(ModelController modelController) : base(Id, modelController)
    {
    }

    public override string GetLocalizedActionName()
    {
        return Properties.Resource.ActionStockDraftEntries;
    }

    /// <summary>
    /// These are all the accepted columns except Id. Both Identifier and BarCodeOrIdentifier are
    /// listed.
    /// </summary>
    protected override List<string> GetNonIdentifierColumns()
    {
        return new[] { BarCodeOrIdentifier, Identifier, StockCount, StockDate, Location, CostPrice, SerialNumber, Description, AltAppendixNumber }.ToList();
    }

    /// <summary>
    /// Returns an empty list, so no column is offered for per-column update control.
    /// </summary>
    public override List<string> GetColumnsThatSupportAllowUpdate()
    {
        return new List<string>();
    }

    /// <summary>
    /// Builds the list from scratch instead of extending base.GetParameters(). AllowCreate,
    /// AllowUpdate and ClearDraft default to "true", and DraftIdentifier is empty.
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
        return new[]
        {
            new ParameterInfo{ParameterName = "AllowCreate", ParameterValue = "true"},
            new ParameterInfo{ParameterName = "AllowUpdate", ParameterValue = "true"},
            new ParameterInfo{ParameterName = "ClearDraft", ParameterValue = "true"},
            new ParameterInfo{ParameterName = "DraftIdentifier", ParameterValue = ""},
            new ParameterInfo{ParameterName = BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules, ParameterValue = "false", ParameterType = ParameterType.Boolean},
        }.ToList();
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        var stepSettings = Model.Settings.ActiveStepSettings;
        // The validation rule is applied to the step settings before the query is read and the
        // import is built.
        ProductsUtils.ApplyStepValidationRule(stepSettings);
        var query = stepSettings.Query;

        StockImportOptions stockImportOptions = new StockImportOptions
        {
            Query = query
        };

        // The options are filled in by the loop below, after this object is built and before
        // Process runs.
        var stockDraftEntriesImport = new StockDraftEntriesImport(_modelController, stockImportOptions);

        // Unknown parameter names are ignored. A parameter missing from the step leaves the option
        // at its class default, so ClearDraft becomes false even though the offered default is
        // "true".
        foreach (var parameter in stepSettings.Parameters)
        {
            switch (parameter.ParameterName)
            {
                case "AllowCreate":
                    stockImportOptions.AllowCreate = GetBooleanParameterValue(parameter);
                    break;
                case "AllowUpdate":
                    stockImportOptions.AllowUpdate = GetBooleanParameterValue(parameter);
                    break;
                case "ClearDraft":
                    stockImportOptions.ClearDraft = GetBooleanParameterValue(parameter);
                    break;
                // The DraftIdentifier parameter is stored as DraftName.
                case "DraftIdentifier":
                    stockImportOptions.DraftName = parameter.ParameterValue;
                    break;
            }
        }

        stockDraftEntriesImport.Process();
    }
}


/// <summary>
/// SkipNumberOfRows starts at 0 and is not set by this action.
/// </summary>
public class StockImportOptions : BaseImportOptions
{
    public int SkipNumberOfRows { get; set; } = 0;
    public string DraftName { get; set; }
    public bool ClearDraft { get; set; } = false;
}

/// <summary>
/// Adds no members to its base type.
/// </summary>
public class StockModifications : BaseModificationInfo
{
}
