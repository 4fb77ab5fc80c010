namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Die Art des Resultats des massenhaften Versenden der Briefbelegen.
    /// </summary>
    public enum BulkInvoiceResultKind
    {
        /// <summary>
        ///     Die Belege wurden erfolgreich eingestellt und werden nachträglich versendet.
        /// </summary>
        RequisitionsQueued = 1,

        /// <summary>
        ///     Ein oder mehrere Belege benutzen andere Kommunikationsmetadaten.
        ///     Der massenhafte Versand funktioniert deshalb nicht.
        /// </summary>
        DifferentMetadataUsed
    }
}
