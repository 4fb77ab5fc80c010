namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Kind of cell that will be selected by default when adding a new entry.
    /// </summary>
    public enum DefaultSelectedCellKind
    {
        #region Values

        //It may not be one of listed below because we require another cell to navigate from and it
        //could not be assumed too precisely. As an example, we could do an auto postings and fill
        //Appendix and Date cells on server and start navigation from account cell. Or we could
        //share data (FinancialDate as an example) between all entries in the draft and select
        //date cell of next entry (not on the same line).
        SameAsLineAbove = 1,

        //ITMSUPPORT-239774
        Appendix,

        //Default cell when adding a new entry.
        Date,

        //We passed Account cell initially based on recommended cells feature (preceeding entries ordered by FinancialDate in descending order).
        //If it was selected by user, navigation on the from date cell (and not the account one) could feel wrong.
        //NEQUALOPSFIVE-2326
        Account,

        //EntryKind so that it doesn't depend on whether Account requires setting BankPaymentKind or not.
        EntryKind,

        //AF user had to go throught the Actor cell even if the account doesn't require it and it's obligatory (dropdown has one element only).
        //NEQUALOPSTHREE-1546
        Actor
        #endregion
    }
}
