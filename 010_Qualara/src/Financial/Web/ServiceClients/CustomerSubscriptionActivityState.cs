namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// The three states cover every reference date: before Starts, inside the closed range, after
    /// Ending. Both bounds count as Active.
    /// </summary>
    public enum CustomerSubscriptionActivityState
    {
        /// <summary>
        ///     Das Abonnement ist am Referenzdatum noch nicht gestartet, d.h. <c>ReferenceDate &lt; Starts</c>.
        /// </summary>
        NotStarted = 1,

        /// <summary>
        ///     Das Abonnement ist am Referenzdatum aktiv, d.h. <c>Starting &lt;= ReferenceDate &lt;= Ending</c>.
        /// </summary>
        Active,

        /// <summary>
        ///     Das Abonnement ist am Referenzdatum abgelaufen, d.h. <c>ReferenceDate &gt; Ending</c>.
        /// </summary>
        Expired
    }
}
