namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Die Ergebnisse des Versuchs, Auftrag zu versammeln.
    /// </summary>
    public enum CollectSalesOrderResultCode
    {
        /// <summary>
        /// Codes start at 1, so a default zero value never reads as Success.
        /// </summary>
        Success = 1,
        AlreadyCollected,
        /// <summary>
        /// Two separate codes keep a missing setup apart from missing stock, so callers can show
        /// different messages.
        /// </summary>
        StockTransferCreationFailedDueToMissingSetup,
        StockTransferCreationFailedDueToMissingStock,
        WrongOrganizationalUnitToCollectFrom,
        MissingTransferDraftSetup
    }
}
