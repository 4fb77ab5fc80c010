/*
 * Holds one chart-of-accounts row as read from the source. Nullable fields are columns the source
 * may leave empty, and ExternalVatType is not filled when BaseAccountsImport reads the row.
 */
namespace Qualara.SyncTool.Actions.ChartOfAccountsImportAction
{
    using Qualara.SyncTool.Actions.VatTypesImportAction;

    public class ExternalAccount
    {
        public string AccountKind;
        public int AccountNumber;
        public int? ClosingAccountNumber;
        public string DisplayName;
        public string? Description;
        public ExternalVatType ExternalVatType;
        public int? FromAccountNumber;
        public bool? IsEnabled;
        public bool? IsEnabledForManualEntries;
        public bool? ShowMovementsInDrafts;
        public int? ToAccountNumber;
        public string? VatType;
        public int? StandardAccountNumber;
        public bool? SuppressVatIfContraAccount;
        public string? BookingMode;
    }
}
