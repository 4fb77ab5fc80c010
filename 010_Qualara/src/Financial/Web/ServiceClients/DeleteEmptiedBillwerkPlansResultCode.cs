/*
 * Results of deleting emptied plans, where Done is 1.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum DeleteEmptiedBillwerkPlansResultCode
    {
        Done = 1,
        BillwerkNotConfigured,
        NothingToDelete,
        NotAllProcessed
    }
}
