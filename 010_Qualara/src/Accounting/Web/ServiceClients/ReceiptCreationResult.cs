/*
 * Carries the id of a receipt after creation.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class ReceiptCreationResult
    {
        public int ReceiptId { get; set; }
    }
}
