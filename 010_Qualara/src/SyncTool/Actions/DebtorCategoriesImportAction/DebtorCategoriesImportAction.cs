/*
 * Runs the debtor category import step: it names the columns the base import treats as
 * non-identifier columns, offers default step parameters, and in ProcessInternal builds a
 * DebtorCategoriesImport from the active step's query. The step's parameters are applied after
 * that import object exists: AllowCreate and AllowUpdate go to the options object handed to it,
 * and OrganizationalUnit goes to the import itself. Process is called only once every parameter
 * has been applied.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;


namespace Qualara.SyncTool.Actions.DebtorCategoriesImportAction;


public class DebtorCategoriesImportAction : BaseImportAction
{
    /// <summary>
    /// Each constant's value is its own name through nameof, so that is the column name;
    /// SupportEmailField ("SupportEmail") and OrganizationalUnitParameter ("OrganizationalUnit")
    /// are the two exceptions.
    /// </summary>
    public const string SystemName = nameof(SystemName);
    public const string DisplayName = nameof(DisplayName);
    public const string AccountNumber = nameof(AccountNumber);
    public const string ReminderFeeAccountNumber = nameof(ReminderFeeAccountNumber);
    public const string SalesAccountNumber = nameof(SalesAccountNumber);
    public const string SalesAccountWithoutVatNumber = nameof(SalesAccountWithoutVatNumber);
    public const string DiscountAccountNumber = nameof(DiscountAccountNumber);
    public const string DiscountAccountWithoutVatNumber = nameof(DiscountAccountWithoutVatNumber);
    public const string ServiceSalesAccountNumber = nameof(ServiceSalesAccountNumber);
    public const string ServiceSalesAccountWithoutVatNumber = nameof(ServiceSalesAccountWithoutVatNumber);
    public const string PaymentTerms = nameof(PaymentTerms);
    public const string CreditLimit = nameof(CreditLimit);
    public const string CurrencyCode = nameof(CurrencyCode);
    public const string DefaultPriceType = nameof(DefaultPriceType);
    public const string ExemptVat = nameof(ExemptVat);

    public const string SupportEan = nameof(SupportEan);
    public const string SupportEmailField = "SupportEmail";
    public const string SupportInvoicingByEmail = nameof(SupportInvoicingByEmail);
    public const string SupportPrint = nameof(SupportPrint);
    public const string IsCustomerReferenceRequired = nameof(IsCustomerReferenceRequired);
    public const string IsContactPersonRequired = nameof(IsContactPersonRequired);
    public const string IsRequestorRequired = nameof(IsRequestorRequired);
    public const string SuppressReminder = nameof(SuppressReminder);
    /// <summary>
    /// A step parameter, not a column, so it is absent from GetNonIdentifierColumns.
    /// </summary>
    public const string OrganizationalUnitParameter = "OrganizationalUnit";

    public override string ActionName { get; } = "Debtor Categories";


    public DebtorCategoriesImportAction(ModelController modelController) : base(SystemName, modelController)
    {
    }


    public override string GetLocalizedActionName()
    {
        return Resource.ActionDebtorCategories;
    }


    /// <summary>
    /// Holds every column constant but OrganizationalUnitParameter; a new column constant has no
    /// effect here until it is added to this list.
    /// </summary>
    protected override List<string> GetNonIdentifierColumns()
    {
        return new[]
        {
            SystemName,
            DisplayName,
            AccountNumber,
            ReminderFeeAccountNumber,
            SalesAccountNumber,
            SalesAccountWithoutVatNumber,
            DiscountAccountNumber,
            DiscountAccountWithoutVatNumber,
            ServiceSalesAccountNumber,
            ServiceSalesAccountWithoutVatNumber,
            PaymentTerms,
            CreditLimit,
            CurrencyCode,
            DefaultPriceType,
            ExemptVat,
            SupportEan,
            SupportEmailField,
            SupportInvoicingByEmail,
            SupportPrint,
            IsContactPersonRequired,
            IsRequestorRequired,
            SuppressReminder,
            IsCustomerReferenceRequired
        }.ToList();
    }


    /// <summary>
    /// Defaults allow both create and update and leave the organizational unit empty; these names
    /// must match the case labels in ProcessInternal, or their values are ignored.
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
        return new[]
        {
            new ParameterInfo { ParameterName = "AllowCreate", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "AllowUpdate", ParameterValue = "true" },
            new ParameterInfo { ParameterName = OrganizationalUnitParameter, ParameterValue = "" }
        }.ToList();
    }


    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        // Base processing runs before the step settings are read.
        base.ProcessInternal(cancellationToken);

        var stepSettings = Model.Settings.ActiveStepSettings;
        var query = stepSettings.Query;

        BaseOleDbImportOptions importOptions = new() { Query = query };

        var import = new DebtorCategoriesImport(_modelController, importOptions);

        // Names the switch doesn't know are ignored, and for a repeated name the last value wins.
        foreach (var param in stepSettings.Parameters)
        {
            switch (param.ParameterName)
            {
                case "AllowCreate":
                    importOptions.AllowCreate = GetBooleanParameterValue(param);
                    break;

                case "AllowUpdate":
                    importOptions.AllowUpdate = GetBooleanParameterValue(param);
                    break;

                // Copied as the raw string, "" when the default is kept.
                case OrganizationalUnitParameter:
                    import.OrganizationalUnit = param.ParameterValue;
                    break;
            }
        }

        import.Process();
    }
}
