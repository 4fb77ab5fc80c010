/*
 * Imports delivery addresses per customer, keyed by the customer identifier column, with no
 * deletes and with all rows handled in one batch. The constructor gives the base action its key
 * column and batch flag. ProcessInternal runs the base step first, then builds import options from
 * the active step settings and hands them to CustomerDeliveryAddressesImport, which does the
 * import.
 */
using System.Data;
using Qualara.SyncTool.Actions.BaseActorImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.CustomerDeliveryAddressesImportAction;

public class CustomerDeliveryAddressesImportAction : BaseActorImportAction.BaseActorImportAction
{
    public override string ActionName { get; } = "Customer delivery addresses";

    public CustomerDeliveryAddressesImportAction(ModelController modelController) : base("CustomerIdentifier", modelController)
    {
        _processAllInOnBatch = true;
    }

    protected override bool SupportsDelete => false;

    public override string GetLocalizedActionName() => Resource.ActionCustomerDeliveryAddresses;

    protected override List<string> GetIdentifierColumns() => ["CustomerIdentifier"];

    protected override List<string> GetAggregatedIdentifierColumns() => ["CustomerIdentifier", "Code"];

    protected override List<string> GetNonIdentifierColumns() =>
        ["Code", "Name", "AddressLine1", "AddressLine2", "ZipCode", "City", "Country"];

    public override List<string> GetColumnsThatSupportAllowUpdate() => [];

    /// <summary>
    /// Combines the validated customer identifier with the row code, so rows of the same customer stay apart.
    /// </summary>
    public override string GetUiIdentifierFormatted(DataRow dataRow)
    {
        var formatted = base.GetUiIdentifierFormatted(dataRow);
        // Splits the base text at the first '@', so "C42@b1" gives customer "C42" and code "b1".
        // These are rebuilt as "C42@B1", with the customer part passed through
        // GetValidatedIdentifier. With no '@' the code is null and the result ends in '@'. An
        // empty customer part returns the base text unchanged.
        var separatorIndex = formatted.IndexOf('@');
        var customerIdentifier = separatorIndex < 0 ? formatted : formatted[..separatorIndex];
        var code = separatorIndex < 0 ? null : formatted[(separatorIndex + 1)..];

        return string.IsNullOrEmpty(customerIdentifier) ? formatted : DeliveryAddress.RowKey(GetValidatedIdentifier(customerIdentifier), code);
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        var settings = Model.Settings.ActiveStepSettings;

        var options = new BaseOleDbImportOptions
        {
            Query = settings.Query,
            ChunkSize = _chunkSize
        };

        UpdateOptionsFromParameters(settings, options);

        // This is set after the parameters are applied, so updates stay on whatever the parameters
        // hold.
        options.AllowUpdate = true;

        options.ProcessAllInOneBatch = true;

        using var addressesImport = new CustomerDeliveryAddressesImport(_modelController, options);
        addressesImport.Process();
    }
}
