namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Implicit numbering runs from 1 to 10 in declaration order. Append new usage kinds at the end
    /// so that stored or transmitted values keep their meaning.
    /// </summary>
    public enum AccountUsageKind
    {
        /// <summary>
        /// Used in financial setup.
        /// </summary>
        FinancialSetup = 1,

        /// <summary>
        /// Used in incoming payment option.
        /// </summary>
        IncomingPaymentOption,

        /// <summary>
        /// Used in outgoing payment option.
        /// </summary>
        OutgoingPaymentOption,

        /// <summary>
        /// Used in draft entries.
        /// </summary>
        DraftEntry,

        /// <summary>
        /// Used in financial entries.
        /// </summary>
        FinancialEntry,

        /// <summary>
        /// Used as vat types.
        /// </summary>
        VatType,

        /// <summary>
        /// Used as closing financial accounts.
        /// </summary>
        ClosingFinancialAccount,

        /// <summary>
        /// Used as debtor category.
        /// </summary>
        DebtorCategory,

        /// <summary>
        /// Used as creditor category.
        /// </summary>
        CreditorCategory,

        /// <summary>
        /// Used as setup default customer account.
        /// </summary>
        FinancialSetupDefaultCustomerAccount
    }
}
