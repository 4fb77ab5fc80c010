namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Wie die Anlagen zum Kreditbeleg erstellt werden sollen.
    /// </summary>
    public enum CreditNoteAppendixBehaviourKind
    {
        /// <summary>
        ///     Neue Anlagen zum Kreditbeleg mit Positivzahlen erstellen.
        /// </summary>
        AlwaysNew = 1,

        /// <summary>
        ///     Originale Anlagen im Kreditbeleg mit Minuszahlen verwenden.
        /// </summary>
        AlwaysOriginal,

        /// <summary>
        ///     Nachfragen bei der Benutzer.
        /// </summary>
        Ask
    }
}
