/*
 * Credit note creation result, whose only member is Success with value 1.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CreatePurchaseInvoiceCreditNoteResultCode
    {
        Success = 1
    }
}
