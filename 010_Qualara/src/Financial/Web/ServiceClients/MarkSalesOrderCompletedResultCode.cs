/*
 * Gives result codes for completing a sales order: Success is 1 and values 2 to 5 name the other
 * outcomes.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum MarkSalesOrderCompletedResultCode
{
    Success = 1,

    AlreadyCompleted = 2,
    WrongState = 3,
    PendingStockReservations = 4,
    EpayPaymentNotCaptured = 5,
}
