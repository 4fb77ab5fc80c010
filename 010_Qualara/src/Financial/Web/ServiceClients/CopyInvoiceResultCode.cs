namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Das Ergebnis des Kopierens eines Beleges.
    /// </summary>
    public enum CopyInvoiceResultCode
    {
        /// <summary>
        ///     Der Beleg wurde korrekt kopiert.
        /// </summary>
        Success = 1,

        /// <summary>
        ///     Der Beleg wurde kopiert, aber nicht alle seine Posten konnten abgebucht werden.
        /// </summary>
        FailedToAllocateOnStock
    }
}
