/*
 * Options for the draft entries import, filled from step parameters; any parameter left unset
 * keeps the field's default of false or null.
 */
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.FinancialDraftEntriesImportAction;

public class FinancialDraftEntriesImportOptions : BaseOleDbImportOptions
{
    public bool AutoBook;
    public string DraftIdentifier;
    public bool DeleteSource;
    public bool AutoIncAppendixBasedOnAltAppendixNo;
    public bool IgnoreNonFinancialAccounts;
    public bool UseVatTypeFromAccount;
    public bool ResumeInDraft;
}
