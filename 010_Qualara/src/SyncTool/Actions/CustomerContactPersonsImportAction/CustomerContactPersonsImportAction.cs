using System.Data;
using Qualara.SyncTool.Actions.BaseActorImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.CustomerContactPersonsImportAction;

/// <summary>
/// Imports contact persons per customer; rows are keyed by customer, contacts are updated or added
/// and never deleted.
/// </summary>
public class CustomerContactPersonsImportAction : BaseActorImportAction.BaseActorImportAction
{
	public override string ActionName => "Customer contact persons";

	public CustomerContactPersonsImportAction(ModelController modelController) : base("CustomerIdentifier", modelController)
	{
		_processAllInOnBatch = true; // process everything in a single batch
	}

	protected override bool SupportsDelete => false;

	public override string GetLocalizedActionName() { return Resource.ActionCustomerContactPersons; }

	protected override List<string> GetIdentifierColumns() => ["CustomerIdentifier"];

	/// <summary>
	/// The grouping key pairs customer and contact, so one customer may carry many contact rows.
	/// </summary>
	protected override List<string> GetAggregatedIdentifierColumns() => ["CustomerIdentifier", "ContactPersonIdentifier"];

	protected override List<string> GetNonIdentifierColumns() => [
		"ContactPersonIdentifier",
		"FirstName",
		"LastName",
		"Name",
		"Email",
		"Phone",
		"Mobile",
	];

	// No column of this action supports a per-property allow-update flag.
	public override List<string> GetColumnsThatSupportAllowUpdate() => new();

	// The row key is composite (customer@contact person), so the identifier is split on '@'
	// and rebuilt with the validated customer identifier.
	public override string GetUiIdentifierFormatted(DataRow dataRow)
	{
		var aggregatedIdentifier = base.GetUiIdentifierFormatted(dataRow);

		// Splits at the first '@' only, so "C01@P7" gives "C01" and "P7", and any later '@' stays
		// in the contact part.
		var atIndex = aggregatedIdentifier.IndexOf('@');
		var customerIdentifier = atIndex < 0 ? aggregatedIdentifier : aggregatedIdentifier[..atIndex];
		// Without an '@', the whole string is the customer and the contact is null.
		var contactPersonIdentifier = atIndex < 0 ? null : aggregatedIdentifier[(atIndex + 1)..];

		// An empty customer part such as "@P7" is returned unchanged, because there is nothing to
		// validate.
		return string.IsNullOrEmpty(customerIdentifier)
			? aggregatedIdentifier
			: ContactPersonRow.RowKey(GetValidatedIdentifier(customerIdentifier), contactPersonIdentifier);
	}

	protected override void ProcessInternal(CancellationToken cancellationToken)
	{
		// The base step runs first, before the options are read from the active step settings.
		base.ProcessInternal(cancellationToken);

		var activeStepSettings = Model.Settings.ActiveStepSettings;

		var customerOptions = new BaseOleDbImportOptions
		{
			Query = activeStepSettings.Query,
			ChunkSize = _chunkSize
		};

		// Parameters are applied before the two forced flags, so they can never switch updating
		// off or split the batch.
		UpdateOptionsFromParameters(activeStepSettings, customerOptions);
		// This import always reconciles: update rows that already exist.
		customerOptions.AllowUpdate = true;
		customerOptions.ProcessAllInOneBatch = true; // process everything in a single batch

		using var customerContactPersonsImport = new CustomerContactPersonsImport(_modelController, customerOptions);
		customerContactPersonsImport.Process();
	}
}
