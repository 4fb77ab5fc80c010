namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// State of processing draft source flow.
    /// </summary>
    public enum DraftSourceFlowState
    {
        /// <summary>
        /// Values start at 1. ReadyToExport comes last, so append any new states after it.
        /// </summary>
        ReadyToProcess = 1,
        Processed,
        Failed,
        TransferToSeldatixFailed,
        Discarded,
        TransferToEconomicFailed,
        TransferToInventioItFailed,
        ReadyToExport
    }
}
