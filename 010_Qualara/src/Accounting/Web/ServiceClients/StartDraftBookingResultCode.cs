/*
 * Draft booking start outcomes: Started 1, PendingRequisitionExists 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum StartDraftBookingResultCode
{
    Started = 1,
    PendingRequisitionExists,
}
