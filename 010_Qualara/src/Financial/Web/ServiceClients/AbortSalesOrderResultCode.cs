/*
 * Result codes for aborting a sales order, numbered 1 to 4.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum AbortSalesOrderResultCode
    {
        Success = 1,
        InvoicedAndBookedLinesAreNotDispatched,
        AlreadyCompleted,
        WrongState
    }
}
