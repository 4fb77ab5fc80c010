namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Fill financial account budget result code.
    /// </summary>
    public enum FillFinancialAccountBudgetResultCode
    {
        /// <summary>
        /// Success is 1. The remaining values name the missing or mismatched input.
        /// </summary>
        Success = 1,
        FinancialAccountNotExists,
        FinancialPeriodNotExists,
        PreviousFinancialPeriodNotExists,
        PreviousFinancialPeriodHaveDifferentSplitKind
    }
}
