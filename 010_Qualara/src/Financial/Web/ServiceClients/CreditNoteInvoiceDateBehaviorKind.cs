namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Wie das Rechnungsdatum beim Kreditbelege bestimmt wird.
    /// </summary>
    public enum CreditNoteInvoiceDateBehaviorKind
    {
        /// <summary>
        ///     Das Rechnungsdatum der Anlagen wird übernommen.
        /// </summary>
        UseOriginalInvoiceDate = 1,

        /// <summary>
        ///     das aktuelle Datum wird verwendet.
        /// </summary>
        UseCurrentDate
    }
}
