namespace Qualara.SyncTool.Actions.NetsSettlementAction
{
    /// <summary>
    /// Optional parameter names consumed by the Nets settlement step, which matches
    /// settlement lines against the tenants' bank transactions and books them onto
    /// the clearing account.
    /// </summary>
    public static class NetsSettlementParameterNames
    {
        /// <summary>System name of the bank account the transactions sit on.</summary>
        public const string BankAccount = "BankAccount";

        /// <summary>System name of the fee account charges are booked to.</summary>
        public const string FeeAccount = "FeeAccount";

        /// <summary>System name of the account the files are cleared against.</summary>
        public const string ClearingAccount = "ClearingAccount";

        /// <summary>"true" = one clearing entry per transaction, "false" = a single combined one.</summary>
        public const string ClearingPerTransaction = "ClearingPerTransaction";
    }
}
