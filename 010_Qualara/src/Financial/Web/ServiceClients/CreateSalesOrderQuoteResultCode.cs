namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Die Ergebnisse des Erstellens eines Auftragsangebots.
    /// </summary>
    public enum CreateSalesOrderQuoteResultCode
    {
        /// <summary>
        /// Values start at 1, so a default zero value never reads as Success.
        /// </summary>
        Success = 1,
        FoundDuplicates
    }
}
