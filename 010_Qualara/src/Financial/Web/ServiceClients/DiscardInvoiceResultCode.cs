namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Values start at 1, so a default zero value never reads as Success.
    /// </summary>
    public enum DiscardInvoiceResultCode
    {
        Success = 1,

        /// <summary>
        ///     Der Beleg befindet sich in einem falschen Zustand um gelöscht zu werden.
        /// </summary>
        InvoiceIsInWrongState
    }
}
