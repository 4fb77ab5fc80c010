namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Die Art des Betrags.
    /// </summary>
    public enum AmountKind
    {
        /// <summary>
        ///     Der Betrag ist ein Prozent.
        /// </summary>
        Percent = 1,

        /// <summary>
        ///     Der Betrag ist ein fester Betrag.
        /// </summary>
        Fixed
    }
}
