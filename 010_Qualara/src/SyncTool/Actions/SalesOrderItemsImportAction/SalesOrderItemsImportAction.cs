/*
 * Imports sales order line items by extending the shared financial item import: it adds two
 * warning-toggle parameters, keys each row by sales order identifier plus item order, and adds an
 * awaiting-delivery quantity column. Processing runs the base step, applies the product validation
 * rule to the active step settings, wraps the step's query in OLE DB import options, copies
 * parameter values onto those options and then runs a SalesOrderItemsImport.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.SalesOrderItemsImportAction;

public class SalesOrderItemsImportAction : BaseFinancialItemImportAction
{
    public static string SalesOrderIdentifier = "SalesOrderIdentifier";
    public static string AwaitsDeliveryQuantity = "AwaitsDeliveryQuantity";
    public static string TreatCompletedSalesOrdersAsWarning = "TreatCompletedSalesOrdersAsWarning";
    public static string TreatExistingSalesOrdersAsWarning = "TreatExistingSalesOrdersAsWarning";

    public override string ActionName => "Sales Order Item";
    public SalesOrderItemsImportAction(ModelController modelController) : base(modelController)
    {
    }

    public override List<ParameterInfo> GetParameters()
    {
        List<ParameterInfo> parameters = base.GetParameters();
        parameters.Add(new ParameterInfo{ParameterName = TreatCompletedSalesOrdersAsWarning, ParameterValue = "false"});
        parameters.Add(new ParameterInfo{ParameterName = TreatExistingSalesOrdersAsWarning, ParameterValue = "false"});
        return parameters;
    }

    public override string GetLocalizedActionName()
    {
        return Resource.ActionSalesOrderItem;
    }

    protected override List<string> GetIdentifierColumns()
    {
        return new[]
        {
            SalesOrderIdentifier,
            ItemOrder
        }.ToList();
    }

    /// <summary>
    /// ItemOrder is part of the identifier key, so it is the one column excluded from updatable
    /// columns; every other column from GetColumns stays eligible.
    /// </summary>
    public override List<string> GetColumnsThatSupportAllowUpdate()
    {
        return GetColumns().Where(col => col != ItemOrder).ToList();
    }

    protected override List<string> GetAggregatedIdentifierColumns()
    {
        return new[]
        {
            SalesOrderIdentifier,
            ItemOrder
        }.ToList();
    }

    protected override List<string> GetNonIdentifierColumns()
    {
        // Union drops duplicates, so if the base list already holds AwaitsDeliveryQuantity it
        // appears once; the merged list is then sorted alphabetically by column name.
        return
            base.GetNonIdentifierColumns().Union(new List<string>
            {
                AwaitsDeliveryQuantity
            }).OrderBy(n => n)
            .ToList();
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        StepSettings step = Model.Settings.ActiveStepSettings;
        // The validation rule is applied before the step's Query is read, so any change the rule
        // makes to the step is reflected in the import options built next.
        ProductsUtils.ApplyStepValidationRule(step);
        string query = step.Query;

        BaseOleDbImportOptions importSettings = new BaseOleDbImportOptions { Query = query };

        SalesOrderItemsImport soiImport = new SalesOrderItemsImport(_modelController, importSettings);

        UpdateOptionsFromParameters(step, importSettings);
        
        soiImport.Process();
    }
}
