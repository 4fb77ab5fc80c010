namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Unlike most enums here, this one starts at Queued = 0, so a default value reads as Queued.
    /// </summary>
    public enum FinancialBillwerkInvoiceState
    {
        /// <summary>
        ///     Die Rechnung wurde in die Warteschlange gesetzt.
        /// </summary>
        Queued = 0,

        /// <summary>
        ///     Die Rechnung wurde angelegt.
        /// </summary>
        Created = 1,

        /// <summary>
        ///     Die Rechnung wurde beglichen.
        /// </summary>
        Settled = 2,

        /// <summary>
        /// The numbers are explicit, so values can be stored and mapped safely; new states take the
        /// next free number.
        /// </summary>
        Failed = 3,

        Other = 4,

        ReachedCheckingAttemptsLimit = 5,

        NoPaymentMethod = 6,

        Dunning = 7,

        Pending = 8
    }
}
