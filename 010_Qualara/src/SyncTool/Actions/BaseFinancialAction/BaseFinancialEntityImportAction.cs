/*
 * Defines the shared columns and step parameters for importing financial records, built on
 * BaseImportAction. Each column and parameter name is a public static string whose text is its own
 * name; for example, CustomerEmail holds "CustomerEmail". GetParameters declares two step
 * parameters. GetIndirectlyMappedColumns then reads the boolean one from the model's active step
 * settings to decide whether the customer info columns are returned.
 * GetColumnsThatSupportAllowUpdate filters the inherited GetColumns result.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Actions.BaseFinancialAction;
public abstract class BaseFinancialEntityImportAction : BaseImportAction
{
    /// <summary>
    /// Passed to the base constructor and also excluded by GetColumnsThatSupportAllowUpdate, so it
    /// is handled apart from every other column.
    /// </summary>
    public static string Identifier = nameof(Identifier);
    public static string ForceIdentifierInHigherRangeThan = nameof(ForceIdentifierInHigherRangeThan);
    public static string TreatCompletedSalesOrdersAsWarning = nameof(TreatCompletedSalesOrdersAsWarning);
    public static string TreatExistingSalesOrdersAsWarning = nameof(TreatExistingSalesOrdersAsWarning);
    public static string CustomerIdentifier = nameof(CustomerIdentifier);
    public static string ReadCustomerInfoFromSapera = nameof(ReadCustomerInfoFromSapera);
    public static string CustomerFullName = nameof(CustomerFullName);
    public static string CustomerOrganizationIdentifier = nameof(CustomerOrganizationIdentifier);
    public static string CustomerOrganizationName = nameof(CustomerOrganizationName);
    public static string CustomerEan = nameof(CustomerEan);
    public static string CustomerEmail = nameof(CustomerEmail);
    public static string CustomerPhone = nameof(CustomerPhone);
    public static string AddressLine1 = nameof(AddressLine1);
    public static string AddressLine2 = nameof(AddressLine2);
    public static string PostalCode = nameof(PostalCode);
    public static string PostalDistrict = nameof(PostalDistrict);
    public static string Country = nameof(Country);
    public static string CurrencyCode = nameof(CurrencyCode);
    public static string CurrencyRate = nameof(CurrencyRate);
    public static string CustomerReferenceNumber = nameof(CustomerReferenceNumber);
    public static string InternalNote = nameof(InternalNote);
    public static string InvoiceDate = nameof(InvoiceDate);
    public static string IsExemptVat = nameof(IsExemptVat);
    public static string PaymentIdentifier = nameof(PaymentIdentifier);
    public static string OtherPayerIdentifier = nameof(OtherPayerIdentifier);
    public static string PaymentTerm = nameof(PaymentTerm);
    public static string PublicNote = nameof(PublicNote);
    public static string RequisitionNumber = nameof(RequisitionNumber);
    public static string Subject = nameof(Subject);
    public static string RelatedProductInstanceIdentifier = nameof(RelatedProductInstanceIdentifier);

    /// <summary>
    /// The first base argument is the text "Identifier", which derived entity imports share.
    /// </summary>
    protected BaseFinancialEntityImportAction(ModelController modelController) : base(Identifier, modelController)
    {
    }

    public override List<ParameterInfo> GetParameters()
    {
        return
        [
            new ParameterInfo()
            {
                // This parameter has no ParameterValue, so it starts without a default, unlike the
                // boolean below.
                ParameterName = ForceIdentifierInHigherRangeThan,
                ParameterType = ParameterType.String
            },
            new ParameterInfo()
            {
                ParameterName = ReadCustomerInfoFromSapera,
                ParameterValue = "false",
                ParameterType = ParameterType.Boolean
            },
        ];
    }

    public override List<string> GetIndirectlyMappedColumns()
    {
        // The fallback of false matches the declared "false" default, so a step without the
        // parameter returns no indirect columns. When the value is true, ToList gives the caller a
        // new list rather than the backing array.
        return Model.Settings.GetActiveStepBooleanParameterValue(ReadCustomerInfoFromSapera, false)
            ? CustomerInfoColumns.ToList()
            : [];
    }

    /// <summary>
    /// Derived imports can override this to add or remove customer columns; the base set is used
    /// otherwise.
    /// </summary>
    protected virtual IEnumerable<string> CustomerInfoColumns => BaseCustomerInfoColumns;

    /// <summary>
    /// Static initializers run in textual order, so this array must stay below the string fields it
    /// reads, or it would hold nulls. It holds nine names and leaves out CustomerIdentifier,
    /// CustomerOrganizationName and CustomerEan.
    /// </summary>
    private static readonly string[] BaseCustomerInfoColumns =
    [
        CustomerFullName,
        CustomerOrganizationIdentifier,
        CustomerEmail,
        CustomerPhone,
        AddressLine1,
        AddressLine2,
        PostalCode,
        PostalDistrict,
        Country,
    ];

    protected override List<string> GetNonIdentifierColumns()
    {
        // A new list is built on each call, so callers may change it without affecting later
        // calls.
        return new[]
        {
            CustomerIdentifier,
            CustomerFullName,
            CustomerOrganizationIdentifier,
            CustomerEmail,
            CustomerPhone,
            AddressLine1,
            AddressLine2,
            PostalCode,
            PostalDistrict,
            Country,
            CurrencyCode,
            CurrencyRate,
            CustomerReferenceNumber,
            InternalNote,
            InvoiceDate,
            IsExemptVat,
            OtherPayerIdentifier,
            PaymentTerm,
            PublicNote,
            RequisitionNumber,
            Subject,
            RelatedProductInstanceIdentifier,
        }.ToList();
    }

    public override List<string> GetColumnsThatSupportAllowUpdate()
    {
        // Removes every entry equal to "Identifier", using ordinal string equality. All other
        // inherited columns are kept in order.
        return GetColumns()
            .Where(col => col != Identifier)
            .ToList();
    }
}
