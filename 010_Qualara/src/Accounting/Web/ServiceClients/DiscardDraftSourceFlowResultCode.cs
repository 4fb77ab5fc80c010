namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Discard draft source flow result code.
    /// </summary>
    public enum DiscardDraftSourceFlowResultCode
    {
        Success = 1,
        /// <summary>
        /// The value 2 is skipped, so HasProcessedData is 4. New members must not reuse 2 unless
        /// its meaning is settled.
        /// </summary>
        AlreadyDiscarded = 3,
        HasProcessedData
    }
}
