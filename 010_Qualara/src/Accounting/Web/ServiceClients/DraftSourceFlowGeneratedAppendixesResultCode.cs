namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Generated appendixes by source flow result codes.
    /// </summary>
    public enum DraftSourceFlowGeneratedAppendixesResultCode
    {
        /// <summary>
        /// Success is 1. Any other value is a refusal reason.
        /// </summary>
        Success = 1,
        FlowNotProcessed,
        FlowProcessingFailed
    }
}
