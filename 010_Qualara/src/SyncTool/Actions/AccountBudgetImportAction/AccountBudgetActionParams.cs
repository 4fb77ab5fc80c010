/*
 * Column and parameter names for an account budget import: one account number column, twelve
 * amount columns and twelve period start-date parameters. Each value comes from nameof, so it
 * equals the constant's own name, and renaming a constant with a refactoring tool also changes the
 * text it holds.
 */
namespace Qualara.SyncTool.Actions.AccountBudgetImportAction
{
    /// <summary>
    /// Amount01 to Amount12 are zero-padded to two digits, so the names also sort in numeric order
    /// as text, with Amount02 before Amount10.
    /// </summary>
    public static class AccountBudgetSupportedColumns
    {
        public const string AccountNumber = nameof(AccountNumber);
        public const string Amount01 = nameof(Amount01);
        public const string Amount02 = nameof(Amount02);
        public const string Amount03 = nameof(Amount03);
        public const string Amount04 = nameof(Amount04);
        public const string Amount05 = nameof(Amount05);
        public const string Amount06 = nameof(Amount06);
        public const string Amount07 = nameof(Amount07);
        public const string Amount08 = nameof(Amount08);
        public const string Amount09 = nameof(Amount09);
        public const string Amount10 = nameof(Amount10);
        public const string Amount11 = nameof(Amount11);
        public const string Amount12 = nameof(Amount12);
    }

    /// <summary>
    /// The suffixes 01 to 12 match the amount columns, so StartDateOfPeriod05 shares its two-digit
    /// suffix with Amount05.
    /// </summary>
    public static class AccountBudgetSupportedParameters
    {
        public const string StartDateOfPeriod01 = nameof(StartDateOfPeriod01);
        public const string StartDateOfPeriod02 = nameof(StartDateOfPeriod02);
        public const string StartDateOfPeriod03 = nameof(StartDateOfPeriod03);
        public const string StartDateOfPeriod04 = nameof(StartDateOfPeriod04);
        public const string StartDateOfPeriod05 = nameof(StartDateOfPeriod05);
        public const string StartDateOfPeriod06 = nameof(StartDateOfPeriod06);
        public const string StartDateOfPeriod07 = nameof(StartDateOfPeriod07);
        public const string StartDateOfPeriod08 = nameof(StartDateOfPeriod08);
        public const string StartDateOfPeriod09 = nameof(StartDateOfPeriod09);
        public const string StartDateOfPeriod10 = nameof(StartDateOfPeriod10);
        public const string StartDateOfPeriod11 = nameof(StartDateOfPeriod11);
        public const string StartDateOfPeriod12 = nameof(StartDateOfPeriod12);
    }
}
