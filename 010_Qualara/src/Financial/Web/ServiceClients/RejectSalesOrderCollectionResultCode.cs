/*
 * Gives the outcomes of rejecting a sales order collection, numbered 1 to 3.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RejectSalesOrderCollectionResultCode
{
    Success = 1,
    NoTransferToReject = 2,
    NotCollected = 3,
}
