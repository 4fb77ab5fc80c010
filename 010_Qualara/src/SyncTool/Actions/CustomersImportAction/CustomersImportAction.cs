/*
 * Declares the Customers sync action. Its columns are one identifier, a fixed set of customer
 * fields, and attribute columns derived from actor fields. ProcessInternal runs the base
 * processing, prepares options with a chunk size of 800, then builds a CustomersImport and
 * processes it.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Actions.BaseActorImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;

namespace Qualara.SyncTool.Actions.CustomersImportAction;

public class CustomersImportAction : BaseActorImportAction.BaseActorImportAction
{
    public override string ActionName { get; } = "Customers";

    public CustomersImportAction(ModelController modelController)
        : base(BaseActorImportSupportedColumns.Identifier, modelController) { }

    public override string GetLocalizedActionName()
    {
        return Properties.Resource.ActionCustomers;
    }

    /// <summary>
    /// Init is called in both column getters, so either getter can be called first.
    /// </summary>
    protected override List<string> GetIdentifierColumns()
    {
        Init();

        List<string> idColumnList =
        [
            BaseActorImportSupportedColumns.Identifier
        ];

        return idColumnList;
    }

    protected override List<string> GetNonIdentifierColumns()
    {
        Init();

        // The fixed columns come first. Their order is kept by the union further down.
        List<string> nonIdColumns =
        [
            .. (List<string>)[
            BaseActorImportSupportedColumns.FirstName,
            BaseActorImportSupportedColumns.LastName,
            BaseActorImportSupportedColumns.AddressLine1,
            BaseActorImportSupportedColumns.AddressLine2,
            BaseActorImportSupportedColumns.ZipCode,
            BaseActorImportSupportedColumns.City,
            BaseActorImportSupportedColumns.Country,
            BaseActorImportSupportedColumns.Phone,
            BaseActorImportSupportedColumns.Fax,
            BaseActorImportSupportedColumns.Mobile,
            BaseActorImportSupportedColumns.CompanyTaxNumber,
            BaseActorImportSupportedColumns.Sex,
            BaseActorImportSupportedColumns.Email,
            BaseActorImportSupportedColumns.InvoiceEmail,
            BaseActorImportSupportedColumns.Web,
            BaseActorImportSupportedColumns.Ssn,
            BaseActorImportSupportedColumns.Organization,
            BaseActorImportSupportedColumns.Category,
            BaseActorImportSupportedColumns.PaymentTerm,
            BaseActorImportSupportedColumns.PreferredCommunication,
            BaseActorImportSupportedColumns.Consent,
            CustomersImportSupportedColumnNames.DefaultSalesPriceType,
            CustomersImportSupportedColumnNames.IsDisabled,
            ],
        ];

        // These names go to InitializeActorFields as its second argument, together with two
        // further names. That call must happen before _actorFields is read below.
        string[] activeActorCIPIgnoreList =
        [
            "Addresses",
            "Avatar",
            "CustomerIdentifier",
            "Emails",
            "OrganizationName",
            "OrganizationVATTaxRegistrationIdentifier",
            "PersonFirstName",
            "PersonLastName",
            "PersonMiddleName",
            "Phones",
            "WebAddresses",
            "OrganizationalIdentifier",
        ];

        InitializeActorFields(
            ["Kontaktperson", "CustomerOrganization"],
            activeActorCIPIgnoreList);

        // Each remaining actor field becomes a column named AttributePrefix followed by its system
        // name.
        List<string> attributes = [.. _actorFields.Select((af) => AttributePrefix + af.SystemName)];

        // Union keeps first-seen order and drops repeats. An attribute column whose name equals a
        // fixed column therefore appears only once.
        nonIdColumns = [.. nonIdColumns.Union(attributes)];

        return nonIdColumns;
    }

    /// <summary>
    /// Removes the identifier column
    /// </summary>
    public override List<string> GetColumnsThatSupportAllowUpdate()
    {
        // Uses ordinal string comparison. Every other column from GetColumns is kept, including
        // the attribute columns.
        return GetColumns()
            .Where(col => col != BaseActorImportSupportedColumns.Identifier)
            .ToList();
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);
        // ChunkSize is set explicitly to 800 for this action.
        var custImportOptions = new CustomerImportOptions()
        {
            ChunkSize = 800,
        };
        // The options are prepared before CustomersImport is constructed, so the import receives
        // the prepared options.
        PrepareSync(custImportOptions);
        var sgPrImport = new CustomersImport(_modelController, custImportOptions);
        sgPrImport.Process();
    }
}
