/*
 * Bulk operation enums; these start at 0, so a default state is Queued and a default filter kind
 * is Selected.
 */
namespace Qualara.Core.Contract.BulkOperations.Models;

public enum BulkOperationState
{
    Queued,
    Running,
    Completed,
    Cancelled,
    Failed
}

public enum BulkOperationFilterKind
{
    Selected,
    Filtered
}

public enum CreateBulkOperationResultCode
{
    Success
}

public enum CancelBulkOperationResultCode
{
    Success
}
