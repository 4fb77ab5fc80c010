namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Das Ergebnis der Auftragskopie.
    /// </summary>
    public enum CopySalesOrderResultCode
    {
        /// <summary>
        ///     Der Auftrag wurde korrekt kopiert.
        /// </summary>
        Success = 1,

        /// <summary>
        ///     Der Auftrag wurde kopiert, aber nicht alle seine Posten konnten abgebucht werden.
        /// </summary>
        FailedToAllocateOnStock
    }
}
