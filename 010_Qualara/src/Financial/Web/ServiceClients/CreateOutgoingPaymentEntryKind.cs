namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     die aus welche Quelle wird Bank-Posten erstellt
    /// </summary>
    public enum CreateOutgoingPaymentEntryKind
    {
        /// <summary>
        ///     von Bankfile-Verarbeitung
        /// </summary>
        Manual = 1,

        /// <summary>
        ///     von Zahlung
        /// </summary>
        FromInvoice
    }
}
