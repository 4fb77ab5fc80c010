namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Ein Zustand der buchhalterischen Verarbeitung.
    /// </summary>
    public enum AccountingProcessingState
    {
        /// <summary>
        /// None is 1, not 0, so an unset zero value differs from an explicit None.
        /// </summary>
        None = 1,

        /// <summary>
        ///     Die Entität wurde an die buchhalterische Verarbeitung geschickt.
        /// </summary>
        Submitted,

        /// <summary>
        ///     Die buchhalterische Verarbeitung ist erfolgreich abgeschlossen.
        /// </summary>
        Succeeded,

        /// <summary>
        ///     Die buchhalterische Verarbeitung hat mit Fehler abgeschlossen.
        /// </summary>
        Failed
    }
}
