namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Das Ergebnis der Erstellung einer Rechnung.
    /// </summary>
    public enum CreateInvoiceResultCode
    {
        /// <summary>
        ///     Die Rechnung wurde korrekt erstellt.
        /// </summary>
        Success = 1,

        /// <summary>
        ///     Die Rechnung wurde erstellt aber nicht alle Posten konnten abgebucht werden.
        /// </summary>
        FailedToAllocateOnStock,

        /// <summary>
        ///     Die Rechnungen wurden erstellt aber es gibt auch Duplikate. Wird nur in der Operation
        ///     z.B <see cref="CreateInvoiceFromSalesOrderResult" /> verwendet.
        /// </summary>
        FoundDuplicates
    }
}
