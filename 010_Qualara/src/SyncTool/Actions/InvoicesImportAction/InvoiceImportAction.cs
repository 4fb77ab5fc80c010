/*
 * Imports invoices through the shared financial-entity import flow, adding a MarkHistorical
 * boolean parameter that defaults to true. Rows are matched on the Identifier column alone.
 * Customer organization name and EAN are treated as both non-identifier and customer-info columns.
 * ProcessInternal runs the base step, builds OleDb options from the active step's query, applies
 * the step parameters, then runs InvoicesImport.
 */
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using ExternalFinancialEntity = Qualara.SyncTool.Actions.BaseFinancialAction.ExternalFinancialEntity;

namespace Qualara.SyncTool.Actions.InvoicesImportAction;

public class ExternalInvoice : ExternalFinancialEntity
{
}

public class InvoiceImportAction : BaseFinancialEntityImportAction
{
	public static string MarkHistorical = "MarkHistorical";

	public override string ActionName { get; } = "Invoice";

	public InvoiceImportAction(ModelController modelController) : base(modelController)
	{
	}

	public override List<ParameterInfo> GetParameters()
	{
		var parameters = base.GetParameters();

		parameters.Add(new ParameterInfo
		{
			ParameterName = MarkHistorical,
			ParameterValue = "true",
			ParameterType = ParameterType.Boolean
		});

		return parameters;
	}

	public override string GetLocalizedActionName()
	{
		return Properties.Resource.ActionInvoice;
	}

	protected override List<string> GetNonIdentifierColumns()
	{
		// The two customer columns are also added in CustomerInfoColumns, so a new customer column
		// needs adding in both places.
		return base.GetNonIdentifierColumns().Append(CustomerOrganizationName).Append(CustomerEan).ToList();
	}

	protected override IEnumerable<string> CustomerInfoColumns => base.CustomerInfoColumns.Append(CustomerOrganizationName).Append(CustomerEan);

	protected override List<string> GetIdentifierColumns()
	{
		return new[] { Identifier }.ToList();
	}

	#region overrides
	protected override void ProcessInternal(CancellationToken cancellationToken)
	{
		base.ProcessInternal(cancellationToken);

		var selectedStep = Model.Settings.ActiveStepSettings;
		string? statement = selectedStep.Query;
		var importOptions = new BaseOleDbImportOptions
		{
			Query = statement
		};

		var invoiceImport = new InvoicesImport(_modelController, importOptions);

		// The parameters are applied after the importer is created but before Process reads the
		// options.
		UpdateOptionsFromParameters(selectedStep, importOptions);

		invoiceImport.Process();
	}
	#endregion
}
