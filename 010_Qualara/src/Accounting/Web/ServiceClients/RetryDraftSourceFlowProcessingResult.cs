/*
 * Retry outcomes: Success 1, then not-exists 2 and already-processed 3.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum RetryDraftSourceFlowProcessingResult
{
    Success = 1,
    DraftSourceFlowNotExists,
    DraftSourceFlowAlreadyProcessed,
}
