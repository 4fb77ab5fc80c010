/*
 * Amount for one gift card, given by its id.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateGiftCardAmountItem
    {
        public decimal Amount { get; set; }
        public int GiftCardId { get; set; }
    }
}
