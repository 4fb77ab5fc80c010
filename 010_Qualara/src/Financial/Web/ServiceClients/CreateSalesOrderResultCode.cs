namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Das Ergebnis der Erstellung eines Auftrags.
    /// </summary>
    public enum CreateSalesOrderResultCode
    {
        /// <summary>
        ///     Der Auftrag wurde korrekt erstellt.
        /// </summary>
        Success = 1,

        /// <summary>
        ///     Der Auftrag wurde erstellt aber nicht alle Posten konnten abgebucht
        /// </summary>
        FailedToAllocateOnStock,

        /// <summary>
        ///     Die Aufträge wurden erstellt aber es gibt auch Duplikate. Wird nur in der Operation
        ///     z.B <see cref="CreateSalesOrderFromSalesOrderQuoteResult" /> verwendet.
        /// </summary>
        FoundDuplicates
    }
}
