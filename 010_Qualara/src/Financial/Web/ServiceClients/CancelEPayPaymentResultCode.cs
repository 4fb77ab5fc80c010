namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Arbeitsergebnisse mit Stornierung von <see cref="Entities.EPayPayment" />s.
    /// </summary>
    public enum CancelEPayPaymentResultCode
    {
        /// <summary>
        ///     Erfolgreich abgeschlossen.
        /// </summary>
        Success = 1,

        /// <summary>
        ///     Fehler beim Löschen des Zahlungsvorgangs in ePay aufgetreten.
        /// </summary>
        EPayDeletePaymentFailed,

        /// <summary>
        ///     ePay Einstellungen sind fehlerhaft.
        /// </summary>
        EPaySettingsAreInvalid
    }
}
