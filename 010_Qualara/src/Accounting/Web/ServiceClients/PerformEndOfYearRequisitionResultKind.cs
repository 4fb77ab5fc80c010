/*
 * End-of-year requisition outcomes: Success 1, then four failure reasons 2 to 5.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum PerformEndOfYearRequisitionResultKind
{
    Success = 1,
    AccountMissingSetup,
    NextPeriodIsNotDefined,
    TargetAccountIsDeleted,
    EoyEntriesForPeriodAreNotBooked,
}
