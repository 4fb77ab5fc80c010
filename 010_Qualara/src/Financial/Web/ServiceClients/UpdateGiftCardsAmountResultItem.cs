/*
 * Result code for one gift card, given by its id.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateGiftCardsAmountResultItem
    {
        public int GiftCardId { get; set; }
        public UpdateGiftCardAmountResultCode ResultCode { get; set; }
    }
}
